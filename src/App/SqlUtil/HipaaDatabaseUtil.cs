/*
 * Wraps database actions for a Windows Forms UI: posting an EDI file at a chosen unit level, and
 * creating or clearing a database after user confirmation. PostFile maps FilePostUnitLevel to
 * PostTransactionLevel and turns exceptions into a message string. CreateDB and ClearDB first call
 * getDbInfo, which builds a server, database and user summary for the confirmation prompt, and
 * stop when it finds no data source. Both show a wait cursor during the database call and report
 * an empty result as done, otherwise as a warning.
 */
using System;
using System.Data.SqlClient;
using Calvirix.Util;
using System.Windows.Forms;
using Calvirix.Hipaa.App.HipaaDataDb;

namespace Calvirix.Hipaa.App.SqlUtil
{
    public static class HipaaDatabaseUtil
    {

        #region This region reads files to be posted to the database.
        /// <summary>
        /// Post a file.  Handle errors.
        /// </summary>
        public static string PostFile(string file, string ConnectionString, FilePostUnitLevel level, bool licensed, string hipaa)
        {
            // Stays null unless an exception is caught, so callers treat null as success and any
            // text as the error to show.
            string s = null;
            try
            {
                switch (level)
                {
                    case FilePostUnitLevel.File:
                        EdiFile.Post(file, ConnectionString, PostTransactionLevel.File, licensed, hipaa);
                        break;
                    case FilePostUnitLevel.ISA:
                        EdiFile.Post(file, ConnectionString, PostTransactionLevel.ISA, licensed, hipaa);
                        break;
                    case FilePostUnitLevel.ST:
                        EdiFile.Post(file, ConnectionString, PostTransactionLevel.ST, licensed, hipaa);
                        break;
                    case FilePostUnitLevel.BillingProvider:
                        break;
                }
            }
            catch (SqlException q)
            {
                // SqlException is caught before the general Exception so database errors get their
                // own prefix; the reverse order would not compile.
                s = "SQL Error: " + q.Message;
            }
            catch (Exception ex)
            {
                s = "Error: " + ex.Message;
            }
            return s;
        }
        #endregion

        #region Create Database and clear Database
        public static void CreateDB(string sCon, string hipaa)
        {
            string email = null;
            string exe = null;
            string s;
            // Returns without prompting when the connection string has no data source; getDbInfo
            // has already told the user.
            if (!getDbInfo(sCon, out s))
            {
                return;
            }

            if (!WinUtil.Confirm("Create a new database at" + Environment.NewLine + Environment.NewLine + s + Environment.NewLine))
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            string s2 = DbDatabase.CreateDb(sCon, hipaa, email, exe);
            Cursor.Current = Cursors.Default;
            // An empty or null result from DbDatabase means success; any other text is the message
            // to show.
            if (string.IsNullOrEmpty(s2))
            {
                Prog.Info("Done.");
            }
            else
            {
                Prog.Warning(s2);
            }
        }

        /// <summary>
        ///  This command clears out everything in the database.  You will get a new database with no records in any of its tables.
        /// </summary>
        public static void ClearDB(string sCon, string hipaa)
        {
            if (!getDbInfo(sCon, out string s)) return;
            if (!WinUtil.Confirm("Delete data in database at" + Environment.NewLine + Environment.NewLine +
                s + Environment.NewLine + Environment.NewLine +
                "Database will be empty with no record in any of its tables.")) return;

            // Clearing needs a second, separate confirmation; declining either prompt returns
            // before DbDatabase.ClearDb is called.
            if (!WinUtil.Confirm("Please confirm.  Delete all data in the database?")) return;

            Cursor.Current = Cursors.WaitCursor;
            string s2 = DbDatabase.ClearDb(sCon, hipaa);
            Cursor.Current = Cursors.Default;
            if (string.IsNullOrEmpty(s2))
            {
                Prog.Info("Done.");
            }
            else
            {
                Prog.Warning(s2);
            }

        }
        #endregion


        #region Primitives
        /// <summary>
        /// Builds the summary shown in confirmation prompts and returns false, after telling the
        /// user, when no data source is set; a malformed connection string makes the builder
        /// constructor throw instead.
        /// </summary>
        private static bool getDbInfo(string sCon, out string sInfo)
        {
            sInfo = "";
            SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(sCon);
            if (string.IsNullOrEmpty(sb.DataSource))
            {
                Prog.Info("No database connection.  Please set up a Database connection.");
                return false;
            }
            sInfo = "Server: " + sb.DataSource + Environment.NewLine +
                "Database: " + sb.InitialCatalog + Environment.NewLine;
            // Integrated security has no user ID to show, so fixed wording replaces it.
            if (sb.IntegratedSecurity)
            {
                sInfo += "User: Integrated Security" + Environment.NewLine;
            }
            else
            {
                sInfo += "User: " + sb.UserID + Environment.NewLine;
            }
            return true;
        }

        /// <summary>
        /// Each output stays '???' when the string leaves it empty, e.g. 'Server=db1' gives server
        /// db1 and db ???.
        /// </summary>
        public static void ParseDBConnectionString(string s, out string server, out string db)
        {
            server = "???";
            db = "???";
            SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(s);
            if (!string.IsNullOrEmpty(sb.DataSource))
            {
                server = sb.DataSource;
            }
            if (!string.IsNullOrEmpty(sb.InitialCatalog))
            {
                db = sb.InitialCatalog;
            }
        }
        #endregion
    }
}
