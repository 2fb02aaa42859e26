/*
 * Keeps the saved 837 and 835 connection strings and runs database commands against them. Each
 * button's Tag, "837" or "835", is all the shared handlers use to pick the database and the
 * settings value, so one create, clear, post and save handler serves both groups. Saving writes
 * the user settings and then shows both connections again. Posting asks for a file, reads the
 * matching subscription flag and shows the message it gets back.
 */
using System;
using System.Windows.Forms;
using Calvirix.Util;
using Calvirix.Hipaa.App.SqlUtil;
using Calvirix.Hipaa.Analytics.Properties;

namespace Calvirix.Hipaa.Analytics
{
    /// <summary>
    /// The main window: the connection of the 837 (claims) and the 835 (payments) database, and
    /// for each of them create, clear and post a file. Each button's Tag names its database.
    /// </summary>
    public partial class Main : Form
    {
        public Main()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes into the text boxes and labels that
            // call creates.
            showConnections();
        }

        #region Connections
        static string connectionString(object tag)
        {
            // Any tag other than "837" selects the 835 string, so a button with a missing or
            // mistyped Tag works on the payments database.
            return (string)tag == "837" ? Settings.Default.DbConnectionString837 : Settings.Default.DbConnectionString835;
        }

        /// <summary>
        /// Shows each connection string as server and database.
        /// </summary>
        void showConnections()
        {
            string server, db;
            txtCon837.Text = Settings.Default.DbConnectionString837;
            HipaaDatabaseUtil.ParseDBConnectionString(txtCon837.Text, out server, out db);
            lblDb837.Text = "Server: " + server + "    Database: " + db;
            txtCon835.Text = Settings.Default.DbConnectionString835;
            HipaaDatabaseUtil.ParseDBConnectionString(txtCon835.Text, out server, out db);
            lblDb835.Text = "Server: " + server + "    Database: " + db;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // SqlConnectionStringBuilder throws on a malformed string, so in that case nothing
                // is assigned or saved and the message is shown instead.
                if ((string)((Control)sender).Tag == "837")
                    Settings.Default.DbConnectionString837 = new System.Data.SqlClient.SqlConnectionStringBuilder(txtCon837.Text).ConnectionString;
                else
                    Settings.Default.DbConnectionString835 = new System.Data.SqlClient.SqlConnectionStringBuilder(txtCon835.Text).ConnectionString;
                // Mono saves a setting never assigned as empty: both are assigned before Save.
                Settings.Default.DbConnectionString837 = Settings.Default.DbConnectionString837;
                Settings.Default.DbConnectionString835 = Settings.Default.DbConnectionString835;
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                Prog.Warning(ex.Message);
            }
            // Reloads the boxes from the settings, so a rejected edit is replaced by the last
            // saved value and a saved one is shown as the builder rewrote it.
            showConnections();
        }
        #endregion

        #region Database commands
        private void btnCreate_Click(object sender, EventArgs e)
        {
            object tag = ((Control)sender).Tag;
            HipaaDatabaseUtil.CreateDB(connectionString(tag), (string)tag);
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            object tag = ((Control)sender).Tag;
            HipaaDatabaseUtil.ClearDB(connectionString(tag), (string)tag);
        }

        private void btnPost_Click(object sender, EventArgs e)
        {
            string hipaa = (string)((Control)sender).Tag;
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = "Post an " + hipaa + " file";
                // Cancelling the dialog returns before the subscription flag is read or the
                // database is touched.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                bool licensed = hipaa == "837" ? Program.SubActive837 : Program.SubActive835;
                Cursor.Current = Cursors.WaitCursor;
                // A null result means the file was posted; any other value is the message that is
                // shown as a warning.
                string s = HipaaDatabaseUtil.PostFile(dlg.FileName, connectionString(hipaa), FilePostUnitLevel.File, licensed, hipaa);
                Cursor.Current = Cursors.Default;
                if (s != null)
                    Prog.Warning(s);
                else
                    Prog.Info("Done.");
            }
        }
        #endregion

        #region Menu
        private void mnuClaims_Click(object sender, EventArgs e)
        {
            // Each click opens one more modeless window, and the earlier ones stay open.
            new ClaimAnalytics.ClaimsWindow().Show();
        }

        private void mnuPayments_Click(object sender, EventArgs e)
        {
            new PaymentAnalytics.PaymentsWindow().Show();
        }

        private void mnuReflection_Click(object sender, EventArgs e)
        {
            SqlUtil.TestingReflection();
        }
        #endregion
    }
}
