/*
 * Holds the settings for creating a SQL Server database and its tables, and runs the statements
 * that do so. Setting DbDef.ConnectionString derives DbName from its Initial Catalog and builds a
 * second connection string aimed at "master". Database.CreateDb sends a CREATE DATABASE statement
 * through that master string, because the target database does not exist yet. CreateTables then
 * connects to the target database itself and runs each TableDefs script. ConnectionString must
 * therefore be set first, and CreateDb must run before CreateTables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;

namespace Calvirix.Hipaa.App.DbDAL
{
    public class DbDef
    {
        /// <summary>
        /// Set only when parsing a connection string fails, and not cleared by a later successful
        /// set.
        /// </summary>
        public string Error { get; set; }
        private SqlConnectionStringBuilder _ssb;
        private string _conString;
        public string ConnectionStringMaster
        {
            get;
            private set;
        }

        
        public string ConnectionString
        {
            get
            {
                return _conString;
            }
            set
            { 
             try
                {
                    // The raw value is stored before parsing, so after a parse failure
                    // ConnectionString returns the rejected text while DbName and
                    // ConnectionStringMaster keep their earlier values.
                    _conString = value;
                    _ssb = new SqlConnectionStringBuilder(_conString);

                    //and then extract the string
                    SqlConnectionStringBuilder ssbm = new SqlConnectionStringBuilder(value); 

                    DbName = ssbm.InitialCatalog;

                    // Example: "Server=.;Initial Catalog=Claims" gives DbName "Claims" and a
                    // master string that is the same apart from Initial Catalog=master.
                    ssbm.InitialCatalog = "master";

                    ConnectionStringMaster = ssbm.ConnectionString;
                }
                catch (Exception e)
                {
                    Error = e.Message;
                }
            }
        }

        public string DbName { get; private set; }
        public string DbFolder { get; set; }
        public string DbFile { get; set; }
        public List<string> TableDefs { get; set; }
    }

    public static class Database
    {
        public static void CreateDb(DbDef def)
        {
            string createDbCmd = createSqlDatabase(def);
            executeSQL(def.ConnectionStringMaster, createDbCmd);
        }


        public static void CreateTables(DbDef def)
        {
            // The scripts run in list order on one connection without a transaction, so a script
            // that throws leaves the earlier ones applied.
            using(SqlConnection con = new SqlConnection(def.ConnectionString))
            {
                con.Open();

                foreach(string sql in def.TableDefs)
                {
                    SqlCommand cmd = new SqlCommand(sql, con);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        private static string createSqlDatabase(DbDef def)
        {
            string file = "";

            // Without DbFile, no file clause is added and the server places the files itself.
            // Example: DbFolder "C:\Data" and DbFile "Claims" give Claims.mdf and Claims_log.ldf
            // with logical names 'Claims' and 'Claims_log'.
            if(!string.IsNullOrEmpty(def.DbFile))
            {
                string MDF = Path.Combine(def.DbFolder, def.DbFile + ".mdf");
                string data = Path.Combine(def.DbFolder, def.DbFile + "_log.ldf");
                file = " ON (NAME=" + Quote(def.DbFile) + ", FILENAME=" + Quote(MDF) + ") LOG ON " 
                        + "(NAME=" + Quote(def.DbFile + "_log") + ", FILENAME=" + Quote(data) + ")";
            }

            return "CREATE DATABASE " + QuoteName(def.DbName) + file;     
        }

        /// <summary>
        /// Builds a string literal by doubling embedded single quotes; null becomes ''.
        /// </summary>
        private static string Quote(string s)
        {
            return "'" + (s ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Builds a bracketed identifier by doubling any ], so "a]b" becomes [a]]b]; null becomes
        /// [].
        /// </summary>
        private static string QuoteName(string s)
        {
            return "[" + (s ?? "").Replace("]", "]]") + "]";
        }

       

        private static void executeSQL(string con, string cmd)
        {
            using (SqlConnection c = new SqlConnection(con))
            {
                c.Open();
                SqlCommand command = new SqlCommand(cmd, c);
                command.ExecuteNonQuery();
            }
        }


    }
}
