using System.Drawing;
using System.Windows.Forms;

namespace Calvirix.Hipaa.PaymentAnalytics
{
    partial class PaymentsWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            tabs = new TabControl();
            tabIsa = new TabPage();
            flpIsa = new FlowLayoutPanel();
            lblSenderQ = new Label();
            txtSenderQ = new TextBox();
            lblSender = new Label();
            txtSender = new TextBox();
            lblControlNo = new Label();
            txtControlNo = new TextBox();
            btnSearchIsa = new Button();
            dgvIsa = new DataGridView();
            tabBatches = new TabPage();
            flpBatches = new FlowLayoutPanel();
            lblBatchFrom = new Label();
            dtpBatchFrom = new DateTimePicker();
            lblBatchTo = new Label();
            dtpBatchTo = new DateTimePicker();
            btnSearchBatches = new Button();
            btnDeleteBatch = new Button();
            dgvBatches = new DataGridView();
            tabClaims = new TabPage();
            flpClaims = new FlowLayoutPanel();
            lblPatientNo = new Label();
            txtPatientNo = new TextBox();
            btnByPatientNo = new Button();
            lblPatient = new Label();
            txtPatientFirst = new TextBox();
            txtPatientLast = new TextBox();
            btnByPatientName = new Button();
            lblInsured = new Label();
            txtInsuredFirst = new TextBox();
            txtInsuredLast = new TextBox();
            btnByInsuredName = new Button();
            lblServiceFrom = new Label();
            dtpServiceFrom = new DateTimePicker();
            lblServiceTo = new Label();
            dtpServiceTo = new DateTimePicker();
            btnByServiceDate = new Button();
            tlpClaims = new TableLayoutPanel();
            dgvClaims = new DataGridView();
            lblLines = new Label();
            lblClaimAdj = new Label();
            lblLineAdj = new Label();
            dgvLines = new DataGridView();
            dgvClaimAdj = new DataGridView();
            dgvLineAdj = new DataGridView();
            tabStats = new TabPage();
            flpStats = new FlowLayoutPanel();
            lblStatFrom = new Label();
            dtpStatFrom = new DateTimePicker();
            lblStatTo = new Label();
            dtpStatTo = new DateTimePicker();
            btnCollect = new Button();
            tlpStats = new TableLayoutPanel();
            lblHcpcs = new Label();
            lblNubc = new Label();
            dgvHcpcs = new DataGridView();
            dgvNubc = new DataGridView();
            tabs.SuspendLayout();
            SuspendLayout();
            // The four tabs, each a row (or rows) of search fields above its grids
            tabs.Controls.AddRange(new Control[] { tabIsa, tabBatches, tabClaims, tabStats });
            tabs.Dock = DockStyle.Fill;
            // Interchanges
            tabIsa.Controls.Add(dgvIsa);
            tabIsa.Controls.Add(flpIsa);
            tabIsa.Text = "Interchanges";
            flpIsa.AutoSize = true;
            flpIsa.Controls.AddRange(new Control[] { lblSenderQ, txtSenderQ, lblSender, txtSender, lblControlNo, txtControlNo, btnSearchIsa });
            flpIsa.Dock = DockStyle.Top;
            lblSenderQ.Anchor = AnchorStyles.Left;
            lblSenderQ.AutoSize = true;
            lblSenderQ.Text = "Sender qualifier";
            txtSenderQ.Name = "txtSenderQ";
            txtSenderQ.Size = new Size(40, 20);
            lblSender.Anchor = AnchorStyles.Left;
            lblSender.AutoSize = true;
            lblSender.Text = "Sender";
            txtSender.Name = "txtSender";
            txtSender.Size = new Size(120, 20);
            lblControlNo.Anchor = AnchorStyles.Left;
            lblControlNo.AutoSize = true;
            lblControlNo.Text = "Control no.";
            txtControlNo.Name = "txtControlNo";
            txtControlNo.Size = new Size(90, 20);
            btnSearchIsa.Name = "btnSearchIsa";
            btnSearchIsa.Text = "Search";
            btnSearchIsa.Click += btnSearchIsa_Click;
            dgvIsa.Dock = DockStyle.Fill;
            dgvIsa.Name = "dgvIsa";
            // Batches
            tabBatches.Controls.Add(dgvBatches);
            tabBatches.Controls.Add(flpBatches);
            tabBatches.Text = "Batches";
            flpBatches.AutoSize = true;
            flpBatches.Controls.AddRange(new Control[] { lblBatchFrom, dtpBatchFrom, lblBatchTo, dtpBatchTo, btnSearchBatches, btnDeleteBatch });
            flpBatches.Dock = DockStyle.Top;
            lblBatchFrom.Anchor = AnchorStyles.Left;
            lblBatchFrom.AutoSize = true;
            lblBatchFrom.Text = "Payment date from";
            dtpBatchFrom.Format = DateTimePickerFormat.Short;
            dtpBatchFrom.Name = "dtpBatchFrom";
            dtpBatchFrom.Size = new Size(100, 20);
            lblBatchTo.Anchor = AnchorStyles.Left;
            lblBatchTo.AutoSize = true;
            lblBatchTo.Text = "to";
            dtpBatchTo.Format = DateTimePickerFormat.Short;
            dtpBatchTo.Name = "dtpBatchTo";
            dtpBatchTo.Size = new Size(100, 20);
            btnSearchBatches.Name = "btnSearchBatches";
            btnSearchBatches.Text = "Search";
            btnSearchBatches.Click += btnSearchBatches_Click;
            btnDeleteBatch.AutoSize = true;
            btnDeleteBatch.Name = "btnDeleteBatch";
            btnDeleteBatch.Text = "Delete batch";
            btnDeleteBatch.Click += btnDeleteBatch_Click;
            dgvBatches.Dock = DockStyle.Fill;
            dgvBatches.Name = "dgvBatches";
            // Claims: one search per row
            tabClaims.Controls.Add(tlpClaims);
            tabClaims.Controls.Add(flpClaims);
            tabClaims.Text = "Claims";
            flpClaims.AutoSize = true;
            flpClaims.Controls.AddRange(new Control[] {
                lblPatientNo, txtPatientNo, btnByPatientNo,
                lblPatient, txtPatientFirst, txtPatientLast, btnByPatientName,
                lblInsured, txtInsuredFirst, txtInsuredLast, btnByInsuredName,
                lblServiceFrom, dtpServiceFrom, lblServiceTo, dtpServiceTo, btnByServiceDate });
            flpClaims.Dock = DockStyle.Top;
            flpClaims.SetFlowBreak(btnByPatientNo, true);
            flpClaims.SetFlowBreak(btnByPatientName, true);
            flpClaims.SetFlowBreak(btnByInsuredName, true);
            lblPatientNo.Anchor = AnchorStyles.Left;
            lblPatientNo.AutoSize = true;
            lblPatientNo.Text = "Patient no.";
            txtPatientNo.Name = "txtPatientNo";
            txtPatientNo.Size = new Size(120, 20);
            btnByPatientNo.Name = "btnByPatientNo";
            btnByPatientNo.Text = "Search";
            btnByPatientNo.Click += btnByPatientNo_Click;
            lblPatient.Anchor = AnchorStyles.Left;
            lblPatient.AutoSize = true;
            lblPatient.Text = "Patient first, last name";
            txtPatientFirst.Name = "txtPatientFirst";
            txtPatientFirst.Size = new Size(120, 20);
            txtPatientLast.Name = "txtPatientLast";
            txtPatientLast.Size = new Size(120, 20);
            btnByPatientName.Name = "btnByPatientName";
            btnByPatientName.Text = "Search";
            btnByPatientName.Click += btnByPatientName_Click;
            lblInsured.Anchor = AnchorStyles.Left;
            lblInsured.AutoSize = true;
            lblInsured.Text = "Insured first, last name";
            txtInsuredFirst.Name = "txtInsuredFirst";
            txtInsuredFirst.Size = new Size(120, 20);
            txtInsuredLast.Name = "txtInsuredLast";
            txtInsuredLast.Size = new Size(120, 20);
            btnByInsuredName.Name = "btnByInsuredName";
            btnByInsuredName.Text = "Search";
            btnByInsuredName.Click += btnByInsuredName_Click;
            lblServiceFrom.Anchor = AnchorStyles.Left;
            lblServiceFrom.AutoSize = true;
            lblServiceFrom.Text = "Service start from";
            dtpServiceFrom.Format = DateTimePickerFormat.Short;
            dtpServiceFrom.Name = "dtpServiceFrom";
            dtpServiceFrom.Size = new Size(100, 20);
            lblServiceTo.Anchor = AnchorStyles.Left;
            lblServiceTo.AutoSize = true;
            lblServiceTo.Text = "to";
            dtpServiceTo.Format = DateTimePickerFormat.Short;
            dtpServiceTo.Name = "dtpServiceTo";
            dtpServiceTo.Size = new Size(100, 20);
            btnByServiceDate.Name = "btnByServiceDate";
            btnByServiceDate.Text = "Search";
            btnByServiceDate.Click += btnByServiceDate_Click;
            // The claims above; below them the selected claim's service lines and adjustments and the
            // selected line's adjustments
            tlpClaims.ColumnCount = 3;
            tlpClaims.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpClaims.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tlpClaims.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tlpClaims.RowCount = 3;
            tlpClaims.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tlpClaims.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tlpClaims.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tlpClaims.Controls.Add(dgvClaims, 0, 0);
            tlpClaims.SetColumnSpan(dgvClaims, 3);
            tlpClaims.Controls.Add(lblLines, 0, 1);
            tlpClaims.Controls.Add(lblClaimAdj, 1, 1);
            tlpClaims.Controls.Add(lblLineAdj, 2, 1);
            tlpClaims.Controls.Add(dgvLines, 0, 2);
            tlpClaims.Controls.Add(dgvClaimAdj, 1, 2);
            tlpClaims.Controls.Add(dgvLineAdj, 2, 2);
            tlpClaims.Dock = DockStyle.Fill;
            dgvClaims.Dock = DockStyle.Fill;
            dgvClaims.Name = "dgvClaims";
            dgvClaims.SelectionChanged += dgvClaims_SelectionChanged;
            lblLines.AutoSize = true;
            lblLines.Text = "Service lines";
            lblClaimAdj.AutoSize = true;
            lblClaimAdj.Text = "Claim adjustments";
            lblLineAdj.AutoSize = true;
            lblLineAdj.Text = "Service line adjustments";
            dgvLines.Dock = DockStyle.Fill;
            dgvLines.Name = "dgvLines";
            dgvLines.SelectionChanged += dgvLines_SelectionChanged;
            dgvClaimAdj.Dock = DockStyle.Fill;
            dgvClaimAdj.Name = "dgvClaimAdj";
            dgvLineAdj.Dock = DockStyle.Fill;
            dgvLineAdj.Name = "dgvLineAdj";
            // Code statistics
            tabStats.Controls.Add(tlpStats);
            tabStats.Controls.Add(flpStats);
            tabStats.Text = "Code statistics";
            flpStats.AutoSize = true;
            flpStats.Controls.AddRange(new Control[] { lblStatFrom, dtpStatFrom, lblStatTo, dtpStatTo, btnCollect });
            flpStats.Dock = DockStyle.Top;
            lblStatFrom.Anchor = AnchorStyles.Left;
            lblStatFrom.AutoSize = true;
            lblStatFrom.Text = "Payment date from";
            dtpStatFrom.Format = DateTimePickerFormat.Short;
            dtpStatFrom.Name = "dtpStatFrom";
            dtpStatFrom.Size = new Size(100, 20);
            lblStatTo.Anchor = AnchorStyles.Left;
            lblStatTo.AutoSize = true;
            lblStatTo.Text = "to";
            dtpStatTo.Format = DateTimePickerFormat.Short;
            dtpStatTo.Name = "dtpStatTo";
            dtpStatTo.Size = new Size(100, 20);
            btnCollect.Name = "btnCollect";
            btnCollect.Text = "Collect";
            btnCollect.Click += btnCollect_Click;
            // HCPCS codes on the left, NUBC codes on the right
            tlpStats.ColumnCount = 2;
            tlpStats.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpStats.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpStats.RowCount = 2;
            tlpStats.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tlpStats.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpStats.Controls.Add(lblHcpcs, 0, 0);
            tlpStats.Controls.Add(lblNubc, 1, 0);
            tlpStats.Controls.Add(dgvHcpcs, 0, 1);
            tlpStats.Controls.Add(dgvNubc, 1, 1);
            tlpStats.Dock = DockStyle.Fill;
            lblHcpcs.AutoSize = true;
            lblHcpcs.Text = "HCPCS codes";
            lblNubc.AutoSize = true;
            lblNubc.Text = "NUBC codes";
            dgvHcpcs.Dock = DockStyle.Fill;
            dgvHcpcs.Name = "dgvHcpcs";
            dgvNubc.Dock = DockStyle.Fill;
            dgvNubc.Name = "dgvNubc";
            // PaymentsWindow
            ClientSize = new Size(960, 600);
            Controls.Add(tabs);
            Name = "PaymentsWindow";
            Text = "Payments (835)";
            tabs.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private TabControl tabs;
        private TabPage tabIsa, tabBatches, tabClaims, tabStats;
        private FlowLayoutPanel flpIsa, flpBatches, flpClaims, flpStats;
        private Label lblSenderQ, lblSender, lblControlNo, lblBatchFrom, lblBatchTo, lblPatientNo, lblPatient, lblInsured, lblServiceFrom, lblServiceTo, lblLines, lblClaimAdj, lblLineAdj, lblStatFrom, lblStatTo, lblHcpcs, lblNubc;
        private TextBox txtSenderQ, txtSender, txtControlNo, txtPatientNo, txtPatientFirst, txtPatientLast, txtInsuredFirst, txtInsuredLast;
        private Button btnSearchIsa, btnSearchBatches, btnDeleteBatch, btnByPatientNo, btnByPatientName, btnByInsuredName, btnByServiceDate, btnCollect;
        private DataGridView dgvIsa, dgvBatches, dgvClaims, dgvLines, dgvClaimAdj, dgvLineAdj, dgvHcpcs, dgvNubc;
        private DateTimePicker dtpBatchFrom, dtpBatchTo, dtpServiceFrom, dtpServiceTo, dtpStatFrom, dtpStatTo;
        private TableLayoutPanel tlpClaims, tlpStats;
    }
}
