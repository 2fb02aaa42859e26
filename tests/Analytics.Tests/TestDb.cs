using System;
using System.Data.SqlClient;
using System.IO;
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.App.HipaaDataDb;
using Calvirix.Hipaa.App.SqlUtil;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Analytics.Tests
{
    /// <summary>
    /// Databases of the tests on the SQL Server stand-in that ./test.sh starts: each gets its own
    /// name, is created by the App's own DbDatabase and filled by posting files of tests/data.
    /// </summary>
    static class TestDb
    {
        public static string ConnectionString(string database)
        {
            return "Data Source=localhost;Initial Catalog=" + database + ";User ID=test;Password=test;Encrypt=false";
        }

        public static string Data(string file)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "data", file);
        }

        /// <summary>
        /// A new database of the hipaa kind, with the files posted behind the licence check.
        /// </summary>
        public static string Create(string hipaa, params string[] files)
        {
            string con = ConnectionString("T" + hipaa + "_" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Assert.Null(DbDatabase.CreateDb(con, hipaa, null, null));
            foreach (string f in files)
                Assert.Null(HipaaDatabaseUtil.PostFile(Data(f), con, FilePostUnitLevel.File, true, hipaa));
            return con;
        }

        /// <summary>
        /// How many rows a table holds, counted by DalSelect.
        /// </summary>
        public static int Count(string con, string table)
        {
            using (SqlConnection c = new SqlConnection(con))
            {
                c.Open();
                return DalSelect.Select("Select * From " + table, new DbCtx(c, null));
            }
        }
    }
}
