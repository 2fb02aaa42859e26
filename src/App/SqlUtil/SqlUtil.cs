/*
 * Builds SQL text for patient-name searches, quoting values as SQL string literals, and dumps
 * reflected type information to a text file.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Calvirix.Util;
using System.IO;
using Calvirix.Hipaa.App.HipaaDataDb;

namespace Calvirix.Hipaa.App.SqlUtil
{
    public class SqlUtil
    {

        /// <summary>
        /// Create a SQL filter for the patient name.
        /// </summary>
        public static string SqlNameFilter(string last, string first)
        {
            // Yields null when both names are empty; otherwise a prefix-match WHERE clause, e.g.
            // Smith and Jo give " WHERE LastName like 'Smith%' AND FirstName like 'Jo%'".
            string s = null;
            if (!string.IsNullOrEmpty(last))
            {
                s = "LastName like " + Quote(last + "%");
            }
            if (!string.IsNullOrEmpty(first))
            {
                if (!string.IsNullOrEmpty(s))
                {
                    s += " AND ";
                }
                s += "FirstName like " + Quote(first + "%");
            }
            if (!string.IsNullOrEmpty(s))
            {
                s = " WHERE " + s;
            }
            return s;
        }
        #region public methods


        /// <summary>
        /// Add single quote around a string, and double a single quote if there is a single quote in the string.
        /// </summary>
        public static string Quote(string s)
        {
            // Null or empty input returns an empty string with no quotes; SqlNameFilter always
            // passes text ending in %, so it always gets a quoted literal.
            if (string.IsNullOrEmpty(s))
            {
                return "";
            }
            // Doubling embedded quotes keeps the literal whole, e.g. O'Brien becomes 'O''Brien'.
            return "'" + s.Replace("'", "''") + "'";
        }
        #endregion

        public static void TestingReflection()
        {
            string s = ClassRefection.HipaaDataTypes();
            if (string.IsNullOrEmpty(s))
            {
                MessageBox.Show("No type info was detected");
            }
            else
            {
                // Writes to the user's Personal folder, deleting any existing file first;
                // "Done..." is shown whether or not anything was written.
                string f = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Test Reflection.txt");
                if (File.Exists(f))
                {
                    File.Delete(f);
                }
                File.WriteAllText(f, s);
            }
            MessageBox.Show("Done...");
        }
    }
}
