/*
 * Runs the payment window's searches, code statistics, batch delete and grid captions against a
 * database built from two posted 835 files. Each test gets its own database, created when con is
 * first read, because xUnit makes a new class instance per test. SearchClaim methods fill named
 * tables in the shared DataSet, and column sorts one column's values so assertions don't depend on
 * row order. Query reads its connection string from application settings, so its calls go through
 * on835, which swaps that setting in for the call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Calvirix.Hipaa.Analytics.Properties;
using Calvirix.Hipaa.PaymentAnalytics;
using Xunit;

namespace Analytics.Tests
{
    /// <summary>
    /// The payments window's jobs through SearchClaim and Query on 835.x12 (one batch paid
    /// 2024-02-01: claims PCN1001, PCN1003, ICN2001) and two-isa.x12 (two batches paid
    /// 2024-03-01), and the faults mended on that path.
    /// </summary>
    public class PaymentsTests
    {
        /// <summary>
        /// Shared by every search in a test; the later assertions expect a search into a table name
        /// to replace that table's earlier rows.
        /// </summary>
        readonly DataSet ds = new DataSet();
        string db;

        /// <summary>A database with both files posted, made on first use.</summary>
        string con { get { return db ?? (db = TestDb.Create("835", "835.x12", "two-isa.x12")); } }

        /// <summary>
        /// A new SearchClaim on each access, but every one writes into the same ds and reads the
        /// same database.
        /// </summary>
        SearchClaim search { get { return new SearchClaim(ds, con); } }

        /// <summary>Runs f with the 835 setting (read by Query) on the test database, in memory.</summary>
        T on835<T>(Func<T> f)
        {
            // Settings.Default is process-wide, so the old value is kept and restored in finally
            // even when f throws.
            string old = Settings.Default.DbConnectionString835;
            Settings.Default.DbConnectionString835 = con;
            try { return f(); } finally { Settings.Default.DbConnectionString835 = old; }
        }

        /// <summary>
        /// Month and day in the single year the test data uses.
        /// </summary>
        static DateTime day(int m, int d) { return new DateTime(2024, m, d); }

        List<string> column(string tbl, string col)
        {
            // Convert.ToString turns DBNull into an empty string; sorting makes the comparison
            // independent of the order the database returns rows.
            return ds.Tables[tbl].Rows.Cast<DataRow>().Select(r => Convert.ToString(r[col])).OrderBy(s => s).ToList();
        }

        /// <summary>
        /// Fault: the control number was compared with Sender.
        /// </summary>
        [Fact]
        public void IsaSearchFindsByQualifierSenderAndControlNumber()
        {
            // A qualifier alone, with blank sender and control number, matches all three
            // interchanges: one from 835.x12 and two from two-isa.x12.
            search.SearchISA("ZZ", "", "", "Isa");
            Assert.Equal(3, ds.Tables["Isa"].Rows.Count);
            search.SearchISA("ZZ", "ACMEHEALTH", "000000402", "Isa");
            Assert.Equal(new[] { "000000402" }, column("Isa", "ControlNumber"));
            // A sender value in the control-number slot finds nothing, so that argument is matched
            // only against the control number.
            search.SearchISA("", "", "ACMEHEALTH", "Isa");
            Assert.Empty(ds.Tables["Isa"].Rows);
        }

        [Fact]
        public void BatchesByPaymentDate()
        {
            // Equal start and end dates still return both batches paid that day, so both ends of
            // the range are inclusive.
            search.SearchBatchesByDate(day(3, 1), day(3, 1), "Batches");
            Assert.Equal(new[] { "CHK4001", "CHK4002" }, column("Batches", "CheckOrEftNo"));
            // A range ending on the first file's payment day picks up its single batch.
            search.SearchBatchesByDate(day(1, 1), day(2, 1), "Batches");
            Assert.Equal(new[] { "12345678901" }, column("Batches", "CheckOrEftNo"));
        }

        [Fact]
        public void ClaimPaymentsByEachKeyWithLinesAndAdjustments()
        {
            search.SearchClaimByPatientNumber("PCN1001", "Claims");
            DataRow claim = ds.Tables["Claims"].Rows.Cast<DataRow>().Single();
            Assert.Equal("JOHN SMITH", claim["PatientName"]);
            // The claim's ID is the key for its service lines and adjustments below.
            int id = Convert.ToInt32(claim["ID"]);

            search.GetServiceLines(id, "Lines");
            Assert.Equal(new[] { "HC:87880", "HC:99213" }, column("Lines", "HCPCS"));
            search.GetClaimAdjustments(id, "ClaimAdj");
            Assert.Equal(new[] { "PR 1 10.00" }, ds.Tables["ClaimAdj"].Rows.Cast<DataRow>().Select(r => r["GroupCode"] + " " + r["ReasonCode"] + " " + Convert.ToDecimal(r["Amount"]).ToString("0.00")));
            // DataTable.Select filters the rows already loaded by GetServiceLines, so it doesn't
            // query the database.
            DataRow line = ds.Tables["Lines"].Select("AdjudicatedPC_Code = '99213'").Single();
            Assert.Equal("25", line["Modifiers"]);
            search.GetSLinesAdjustments(Convert.ToInt32(line["ID"]), "LineAdj");
            Assert.Equal(new[] { "2", "45" }, column("LineAdj", "ReasonCode"));

            // An empty first name with a partial last name still matches, so blank name parts
            // don't filter.
            search.SearchClaimByPatientName("", "DO", "Claims");
            Assert.Equal(new[] { "PCN1003" }, column("Claims", "PatientControlNo"));
            search.SearchClaimByPatientName("JO", "SMI", "Claims");
            Assert.Equal(new[] { "PCN1001" }, column("Claims", "PatientControlNo"));
            search.SearchClaimByInsuredName("ROB", "DOE", "Claims");
            Assert.Equal(new[] { "ROBERT DOE" }, column("Claims", "InsuredName"));
            search.SearchClaimByServiceStartDate(day(1, 11), day(1, 15), "Claims");
            Assert.Equal(new[] { "ICN2001", "PCN1003" }, column("Claims", "PatientControlNo"));
        }

        [Fact]
        public void CodeStatisticsSumThePostedLines()
        {
            // The out values are packed into a tuple inside the lambda, so the call runs while
            // on835 has the setting swapped.
            var (hc, nu) = on835(() => { Query.CollectData(day(1, 1), day(12, 31), out var h, out var n); return (h, n); });
            Assert.Equal(new[] { "87880", "99212", "99213", "99214" }, hc.Keys.OrderBy(k => k));
            CodeData d = hc["99212"];
            // Two lines of 99212 totalling 157.50 give averages of 157.50 / 2 = 78.75; charged and
            // paid are equal in this data.
            Assert.Equal(new object[] { 2, 157.5m, 157.5m, 78.75m, 78.75m }, new object[] { d.Count, d.Charged, d.Paid, d.AveCharged, d.AvePaid });
            Assert.Equal(new[] { "0300", "0450" }, nu.Keys.OrderBy(k => k));
            Assert.Equal(250m, nu["0300"].Paid);

            (hc, nu) = on835(() => { Query.CollectData(day(3, 1), day(3, 1), out var h, out var n); return (h, n); });
            // Only the second file's batches fall on that day, and they carry one procedure code
            // and no revenue codes.
            Assert.Equal(new[] { "99212" }, hc.Keys);
            Assert.Empty(nu);
        }

        /// <summary>
        /// Fault: DeletePayment deleted from C835. The batch of 835.x12 goes with its 2 claim
        /// payment groups, 3 claims, 5 service lines, 8 adjustments and 2 provider adjustments.
        /// </summary>
        [Fact]
        public void DeletePaymentRemovesTheBatchAndEverythingBelowIt()
        {
            // The returned count is 1 batch + 2 groups + 3 claims + 5 lines + 8 adjustments + 2
            // provider adjustments = 21 rows.
            Assert.Equal(21, on835(() => Query.DeletePayment("1512345678", "12345678901")));
            // These counts are what two-isa.x12 posted, so only the first file's rows may be gone.
            var left = new Dictionary<string, int> { { "Edi835", 2 }, { "ClaimPmtGroups", 2 }, { "ClaimPmts", 2 }, { "ServiceLinePmts", 2 }, { "PmtAdjustments", 0 }, { "ProviderAdjustments", 0 } };
            Assert.All(left, p => Assert.Equal(p.Value, TestDb.Count(con, p.Key)));
        }

        /// <summary>
        /// Fault: TxnHandlingCode was captioned "Check or EFT No".
        /// </summary>
        [Fact]
        public void BatchGridCaptionsTheHandlingCode()
        {
            // Disposed after the test; the grid is never shown, only its column headers are read.
            using (DataGridView dgv = new DataGridView())
            {
                // Each header starts out equal to the column name, so the asserted captions can
                // only come from SetC835Columns.
                dgv.Columns.Add("CheckOrEftNo", "CheckOrEftNo");
                dgv.Columns.Add("TxnHandlingCode", "TxnHandlingCode");
                Util.SetC835Columns(dgv);
                Assert.Equal("Check or EFT No", dgv.Columns["CheckOrEftNo"].HeaderText);
                Assert.Equal("Handling Code", dgv.Columns["TxnHandlingCode"].HeaderText);
            }
        }
    }
}
