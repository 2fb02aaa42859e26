using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Calvirix.Util;
using Calvirix.Hipaa.Analytics.Properties;

namespace Calvirix.Hipaa.PaymentAnalytics
{
    /// <summary>
    /// The payments window on the 835 database (the DbConnectionString835 setting): interchanges,
    /// payment batches (with delete), claim payments with their service lines and adjustments,
    /// and code statistics. Searches run through SearchClaim into the window's own DataSet, one
    /// table per grid, and each grid is bound to its table after the search.
    /// </summary>
    internal partial class PaymentsWindow : Form
    {
        readonly DataSet ds = new DataSet("Payments");

        public PaymentsWindow()
        {
            InitializeComponent();
            foreach (DataGridView dgv in new[] { dgvIsa, dgvBatches, dgvClaims, dgvLines, dgvClaimAdj, dgvLineAdj, dgvHcpcs, dgvNubc })
            {
                dgv.ReadOnly = true;
                dgv.AllowUserToAddRows = false;
                dgv.AllowUserToDeleteRows = false;
                dgv.MultiSelect = false;
                dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            }
            foreach (DateTimePicker dtp in new[] { dtpBatchFrom, dtpServiceFrom, dtpStatFrom })
                dtp.Value = DateTime.Today.AddYears(-1);
        }

        #region Helpers
        /// <summary>
        /// A SearchClaim on the window's DataSet and the current 835 connection string.
        /// </summary>
        SearchClaim search
        {
            get { return new SearchClaim(ds, Settings.Default.DbConnectionString835); }
        }

        /// <summary>
        /// Runs a database action with the wait cursor; a failure shows as a warning.
        /// </summary>
        void run(Action action)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Prog.Warning(ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Binds the grid to the DataSet's table of that name (SearchClaim replaces the table on
        /// each search), then lays out its columns.
        /// </summary>
        void bind(DataGridView dgv, string tbl, Action<DataGridView> layout)
        {
            dgv.DataSource = null;
            dgv.DataSource = ds.Tables[tbl];
            layout(dgv);
        }

        /// <summary>
        /// The row behind the grid's current row, or null when there is none.
        /// </summary>
        static DataRow current(DataGridView dgv)
        {
            DataRowView v = dgv.CurrentRow == null ? null : dgv.CurrentRow.DataBoundItem as DataRowView;
            return v == null ? null : v.Row;
        }
        #endregion

        #region Interchanges and batches
        private void btnSearchIsa_Click(object sender, EventArgs e)
        {
            run(() =>
            {
                search.SearchISA(txtSenderQ.Text.Trim(), txtSender.Text.Trim(), txtControlNo.Text.Trim(), "Isa");
                bind(dgvIsa, "Isa", Util.SetIsaColumns);
            });
        }

        private void btnSearchBatches_Click(object sender, EventArgs e)
        {
            run(() =>
            {
                search.SearchBatchesByDate(dtpBatchFrom.Value, dtpBatchTo.Value, "Batches");
                bind(dgvBatches, "Batches", Util.SetC835Columns);
            });
        }

        /// <summary>
        /// Deletes the selected batch, with everything below it, after a confirmation.
        /// </summary>
        private void btnDeleteBatch_Click(object sender, EventArgs e)
        {
            DataRow r = current(dgvBatches);
            if (r == null)
            {
                Prog.Info("Select a payment batch first.");
                return;
            }
            string ein = r["PayerEIN"] as string, no = r["CheckOrEftNo"] as string;
            if (!WinUtil.Confirm("Delete the payment batch " + no + " of payer " + ein + " with all its claim payments?"))
                return;
            run(() => Prog.Info(Query.DeletePayment(ein, no) + " rows deleted."));
            btnSearchBatches_Click(sender, e);
        }
        #endregion

        #region Claims
        private void btnByPatientNo_Click(object sender, EventArgs e)
        {
            searchClaims(() => search.SearchClaimByPatientNumber(txtPatientNo.Text.Trim(), "Claims"));
        }

        private void btnByPatientName_Click(object sender, EventArgs e)
        {
            searchClaims(() => search.SearchClaimByPatientName(txtPatientFirst.Text.Trim(), txtPatientLast.Text.Trim(), "Claims"));
        }

        private void btnByInsuredName_Click(object sender, EventArgs e)
        {
            searchClaims(() => search.SearchClaimByInsuredName(txtInsuredFirst.Text.Trim(), txtInsuredLast.Text.Trim(), "Claims"));
        }

        private void btnByServiceDate_Click(object sender, EventArgs e)
        {
            searchClaims(() => search.SearchClaimByServiceStartDate(dtpServiceFrom.Value, dtpServiceTo.Value, "Claims"));
        }

        void searchClaims(Action find)
        {
            run(() =>
            {
                find();
                bind(dgvClaims, "Claims", Util.SetClaimColumns);
            });
            dgvClaims_SelectionChanged(dgvClaims, EventArgs.Empty);
        }

        /// <summary>
        /// Shows the selected claim's service lines and adjustments; no selection empties them.
        /// </summary>
        private void dgvClaims_SelectionChanged(object sender, EventArgs e)
        {
            DataRow r = current(dgvClaims);
            if (r == null)
            {
                dgvLines.DataSource = dgvClaimAdj.DataSource = dgvLineAdj.DataSource = null;
                return;
            }
            run(() =>
            {
                int id = Convert.ToInt32(r["ID"]);
                search.GetServiceLines(id, "ServiceLines");
                bind(dgvLines, "ServiceLines", Util.SetServiceLineColumns);
                search.GetClaimAdjustments(id, "ClaimAdjustments");
                bind(dgvClaimAdj, "ClaimAdjustments", Util.SetAdjustmentColumns);
            });
            dgvLines_SelectionChanged(dgvLines, EventArgs.Empty);
        }

        /// <summary>
        /// Shows the selected service line's adjustments.
        /// </summary>
        private void dgvLines_SelectionChanged(object sender, EventArgs e)
        {
            DataRow r = current(dgvLines);
            if (r == null)
            {
                dgvLineAdj.DataSource = null;
                return;
            }
            run(() =>
            {
                search.GetSLinesAdjustments(Convert.ToInt32(r["ID"]), "LineAdjustments");
                bind(dgvLineAdj, "LineAdjustments", Util.SetAdjustmentColumns);
            });
        }
        #endregion

        #region Code statistics
        /// <summary>
        /// Collects the HCPCS and NUBC statistics of the payment date range into the two grids.
        /// </summary>
        private void btnCollect_Click(object sender, EventArgs e)
        {
            run(() =>
            {
                Dictionary<string, CodeData> hcpcs, nubc;
                Query.CollectData(dtpStatFrom.Value, dtpStatTo.Value, out hcpcs, out nubc);
                showCodes(dgvHcpcs, hcpcs);
                showCodes(dgvNubc, nubc);
            });
        }

        /// <summary>
        /// One row per code: count, charged, paid, average charged, average paid.
        /// </summary>
        static void showCodes(DataGridView dgv, Dictionary<string, CodeData> codes)
        {
            DataTable t = new DataTable();
            t.Columns.Add("Code", typeof(string));
            t.Columns.Add("Count", typeof(int));
            foreach (string c in new[] { "Charged", "Paid", "Average Charged", "Average Paid" })
                t.Columns.Add(c, typeof(decimal));
            foreach (KeyValuePair<string, CodeData> p in codes)
                t.Rows.Add(p.Key, p.Value.Count, p.Value.Charged, p.Value.Paid, p.Value.AveCharged, p.Value.AvePaid);
            t.DefaultView.Sort = "Code";
            dgv.DataSource = t;
            for (int i = 2; i < dgv.Columns.Count; i++)
                dgv.Columns[i].DefaultCellStyle.Format = "c";
        }
        #endregion
    }
}
