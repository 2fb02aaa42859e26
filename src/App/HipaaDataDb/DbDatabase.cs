using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
    /// <summary>
    /// Creates and clears the 837 and 835 databases. Both hold the interchange (EdiIsa) and
    /// functional group (EdiGS) tables that Edi837 and Edi835 refer to.
    /// </summary>
    public static class DbDatabase
    {
        #region Envelope tables
        static internal List<string> EnvelopeTables = new List<string>()
            {
                @"CREATE TABLE [dbo].[EdiIsa](
				[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_EdiIsa] PRIMARY KEY CLUSTERED (ID ASC),
				[FolderName] [varchar](260) NULL,
				[FileName] [varchar](260) NULL,
				[AuthorInfoQualifier] [char](2) NULL,
				[AuthorInfo] [varchar](10) NULL,
				[SecurityInfoQualifier] [char](2) NULL,
				[SecurityInfo] [varchar](10) NULL,
				[SenderQualifier] [char](2) NULL,
				[Sender] [varchar](15) NULL,
				[ReceiverQualifier] [char](2) NULL,
				[Receiver] [varchar](15) NULL,
				[Date] [varchar](8) NULL,
				[Time] [varchar](4) NULL,
				[Standard] [varchar](1) NULL,
				[Version] [varchar](5) NULL,
				[ControlNumber] [varchar](9) NULL,
				[AckRequired] [varchar](1) NULL,
				[Usage] [varchar](1) NULL,
				[DataElementSeparator] [varchar](1) NULL,
				[ComponentSeparator] [varchar](1) NULL,
				[GSCount] [int] NULL,
				[Created] [datetime] NOT NULL CONSTRAINT [DF_EdiIsa_Created]  DEFAULT (getdate())
				) ON [PRIMARY]",

                @"CREATE TABLE [dbo].[EdiGS](
				[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_EdiGS] PRIMARY KEY CLUSTERED (ID ASC),
				[IsaId] [int] NOT NULL CONSTRAINT [FK_EdiGS_EdiIsa_ID] FOREIGN KEY REFERENCES EdiIsa(ID),
				[FunctionalIdCode] [varchar](2) NULL,
				[SenderCode] [varchar](15) NULL,
				[ReceiverCode] [varchar](15) NULL,
				[Date] [varchar](8) NULL,
				[Time] [varchar](8) NULL,
				[ControlNumber] [varchar](9) NULL,
				[ResponsibleAgency] [varchar](2) NULL,
				[Version] [varchar](12) NULL,
				[Created] [datetime] NOT NULL CONSTRAINT [DF_EdiGS_Created]  DEFAULT (getdate())
				) ON [PRIMARY]"
            };
        #endregion

        /// <summary>
        /// The envelope tables, then the tables of the 837 or the 835 kind.
        /// </summary>
        static List<string> tableDefs(string hipaa)
        {
            return EnvelopeTables.Concat(hipaa == "837" ? H837.Db837TableDefs.HipaaTables : H835.Db835TableDefs.HipaaTables).ToList();
        }

        /// <summary>
        /// Creates the database of the connection string with its tables. Returns null when done,
        /// else the message. email and exe are not used by this build.
        /// </summary>
        public static string CreateDb(string sCon, string hipaa, string email, string exe)
        {
            try
            {
                DbDef def = new DbDef();
                def.ConnectionString = sCon;
                if (def.Error != null)
                    return def.Error;
                def.TableDefs = tableDefs(hipaa);
                Database.CreateDb(def);
                Database.CreateTables(def);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Deletes every row of every table, children before parents, in one transaction. Returns
        /// null when done, else the message.
        /// </summary>
        public static string ClearDb(string sCon, string hipaa)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(sCon))
                {
                    con.Open();
                    SqlTransaction txn = con.BeginTransaction();
                    foreach (string sql in Enumerable.Reverse(tableDefs(hipaa)))
                    {
                        string table = Regex.Match(sql, @"CREATE TABLE \[dbo\]\.\[(\w+)\]").Groups[1].Value;
                        new SqlCommand("DELETE FROM [" + table + "]", con, txn).ExecuteNonQuery();
                    }
                    txn.Commit();
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return null;
        }
    }
}
