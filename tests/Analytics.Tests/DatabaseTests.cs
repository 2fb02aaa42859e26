/*
 * Drives the main window's jobs and the HipaaDatabaseUtil jobs: saving connections, creating,
 * clearing and posting. The constructor replaces Prog.Show with a stub that records each message
 * and answers Yes, so confirmations pass without a dialog. Tests then assert on the last message
 * or on how many were shown. Each test works on a database made through TestDb and counts table
 * rows to see what a job wrote or emptied. The two table lists name every table that an 837 or 835
 * database must have filled after posting, or empty after create or clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Calvirix.Hipaa.Analytics;
using Calvirix.Hipaa.Analytics.Properties;
using Calvirix.Hipaa.App.HipaaDataDb;
using Calvirix.Hipaa.App.SqlUtil;
using Calvirix.Util;
using Xunit;

namespace Analytics.Tests
{
    /// <summary>
    /// The main window's jobs: connections, create, clear and post, as Main joins them.
    /// </summary>
    public class DatabaseTests
    {
        static readonly string[] Tables837 = { "EdiIsa", "EdiGS", "Edi837", "Providers", "BillingProviders", "People", "Payers", "Subscribers", "Patients", "Claims", "DiagnosticCodes", "ClaimSegments", "ClaimNotes", "OtherSubscribers", "EdiSegments", "ServiceLines", "ServiceLineSegments", "ServiceLineNotes", "ServiceLineAdjudications", "PmtAdjustments" };
        static readonly string[] Tables835 = { "EdiIsa", "EdiGS", "Edi835", "Payers", "Providers", "Payees", "ClaimPmtGroups", "ClaimPmts", "EntityNames", "ServiceLinePmts", "PmtAdjustments", "ProviderAdjustments" };

        /// <summary>
        /// xUnit makes a new instance for each test, so this list starts empty every time.
        /// </summary>
        readonly List<string> shown = new List<string>();

        public DatabaseTests()
        {
            // Answering Yes accepts every confirmation, which lets ClearDB get past both of its
            // prompts.
            Prog.Show = (text, buttons, icon) => { shown.Add(text); return DialogResult.Yes; };
        }

        [Fact]
        public void MainWindowShowsChangesAndSavesConnections()
        {
            // Both subscription flags are false here; the licence test relies on that to be
            // refused.
            Assert.False(Program.SubActive837 || Program.SubActive835);
            using (Main main = new Main())
            {
                main.Show();
                // The label is built from the connection string's Data Source and Initial Catalog,
                // joined with four spaces.
                Assert.Equal("Server: localhost    Database: Hipaa837", main.Controls.Find("lblDb837", true)[0].Text);
                Assert.Equal("Server: localhost    Database: Hipaa835", main.Controls.Find("lblDb835", true)[0].Text);
                main.Controls.Find("txtCon835", true)[0].Text = "Data Source=other;Initial Catalog=Pay";
                ((Button)main.Controls.Find("btnSave835", true)[0]).PerformClick();
                Assert.Equal("Server: other    Database: Pay", main.Controls.Find("lblDb835", true)[0].Text);
                // Reload reads the saved settings back, so the assertion checks what was saved
                // rather than the value held in memory.
                Settings.Default.Reload();
                Assert.Equal("Data Source=other;Initial Catalog=Pay", Settings.Default.DbConnectionString835);
                Assert.Contains("Initial Catalog=Hipaa837", Settings.Default.DbConnectionString837);
            }
            // Reset puts the defaults back so that later tests see the localhost connections
            // again.
            Settings.Default.Reset();
        }

        [Fact]
        public void CreateDatabaseMakesItsTablesOnceAndNeedsAServer()
        {
            // A random suffix gives a new database name on every run, so the first CreateDB finds
            // no database with that name.
            string con = TestDb.ConnectionString("TCreate_" + Guid.NewGuid().ToString("N").Substring(0, 8));
            HipaaDatabaseUtil.CreateDB(con, "835");
            Assert.Equal("Done.", shown.Last());
            Assert.All(Tables835, t => Assert.Equal(0, TestDb.Count(con, t)));

            HipaaDatabaseUtil.CreateDB(con, "835");
            Assert.Contains("already exists", shown.Last());

            // A connection string with no Data Source gets a message instead of a database.
            HipaaDatabaseUtil.CreateDB("Initial Catalog=Hipaa837", "837");
            Assert.StartsWith("No database connection.", shown.Last());
        }

        [Fact]
        public void ClearDatabaseConfirmsTwiceAndEmptiesEveryTable()
        {
            string con = TestDb.Create("837", "837p.x12");
            HipaaDatabaseUtil.ClearDB(con, "837");
            // Three messages are expected: the two confirmations and one more.
            Assert.Equal(3, shown.Count);
            Assert.All(Tables837, t => Assert.Equal(0, TestDb.Count(con, t)));
        }

        [Fact]
        public void PostFileWithTheLicenceRefusedWritesNothing()
        {
            string con = TestDb.Create("837");
            // Program.SubActive837 is false, so PostFile returns an error string and writes no
            // rows.
            string s = HipaaDatabaseUtil.PostFile(TestDb.Data("837p.x12"), con, FilePostUnitLevel.File, Program.SubActive837, "837");
            Assert.StartsWith("Error: No active 837 subscription", s);
            Assert.Equal(0, TestDb.Count(con, "EdiIsa"));
        }

        [Fact]
        public void Posted837FilesLandInEveryTable()
        {
            string con = TestDb.Create("837", "837p.x12", "837i.x12");
            Assert.All(Tables837, t => Assert.True(TestDb.Count(con, t) > 0, t));
            Assert.Equal(4, TestDb.Count(con, "Claims"));
        }

        [Fact]
        public void Posted835FileLandsInEveryTable()
        {
            string con = TestDb.Create("835", "835.x12", "two-isa.x12");
            Assert.All(Tables835, t => Assert.True(TestDb.Count(con, t) > 0, t));
            // The two files together hold three interchanges.
            Assert.Equal(3, TestDb.Count(con, "EdiIsa"));
        }

        [Fact]
        public void MisplacedSegmentRollsBackItsUnit()
        {
            string con = TestDb.Create("837");
            // At file level the fault rolls back the whole file, so no interchange row is left.
            string s = HipaaDatabaseUtil.PostFile(TestDb.Data("misplaced.x12"), con, FilePostUnitLevel.File, true, "837");
            Assert.Contains("This transaction is not posted.", s);
            Assert.Equal(0, TestDb.Count(con, "EdiIsa"));

            // Posting at ST level throws, yet one Edi837 row is kept, so sets posted before the
            // faulty one stay. Posting again through PostFile reports the fault and adds one more
            // row, for 2.
            Assert.Throws<Exception>(() => EdiFile.Post(TestDb.Data("misplaced.x12"), con, PostTransactionLevel.ST, true, "837"));
            Assert.Equal(1, TestDb.Count(con, "Edi837"));
            Assert.Contains("This transaction is not posted.", HipaaDatabaseUtil.PostFile(TestDb.Data("misplaced.x12"), con, FilePostUnitLevel.ST, true, "837"));
            Assert.Equal(2, TestDb.Count(con, "Edi837"));
        }

        [Fact]
        public void FileOfTheOtherKindIsRefused()
        {
            string con = TestDb.Create("835");
            // An 837 file posted into an 835 database is refused before anything is written.
            string s = HipaaDatabaseUtil.PostFile(TestDb.Data("837p.x12"), con, FilePostUnitLevel.File, true, "835");
            Assert.Contains("is not an 835", s);
            Assert.Equal(0, TestDb.Count(con, "EdiIsa"));
        }

        [Fact]
        public void DataTypeListingNamesTheModel()
        {
            string s = ClassRefection.HipaaDataTypes();
            Assert.Contains("Calvirix.Hipaa.Data.H837.Claim", s);
            Assert.Contains("Calvirix.Hipaa.Data.H835.ClaimPmt", s);
        }
    }
}
