using System.ComponentModel;
using System.Windows.Forms;

namespace Calvirix.Hipaa.ClaimAnalytics
{
    partial class ClaimsWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Three tabs, each a bar of search fields over its grids.
        /// </summary>
        private void InitializeComponent()
        {
            foreach (ISupportInitialize g in grids())
                g.BeginInit();
            this.SuspendLayout();
            //
            // labels, text boxes and buttons of the bars
            //
            foreach (Label l in new[] { lblClaimNo, lblFirst, lblLast, lblBatch, lblFrom, lblTo, lblProvLast, lblProvFirst, lblListLast, lblListFirst })
            {
                l.AutoSize = true;
                l.Anchor = AnchorStyles.Left;
            }
            this.lblClaimNo.Text = "Claim #";
            this.lblFirst.Text = "First";
            this.lblLast.Text = "Last";
            this.lblBatch.Text = "Batch #";
            this.lblFrom.Text = "Batch date from";
            this.lblTo.Text = "to";
            this.lblProvLast.Text = "Billing provider last name";
            this.lblProvFirst.Text = "First";
            this.lblListLast.Text = "Last name / payer name";
            this.lblListFirst.Text = "First";
            this.txtClaimNo.Width = 110;
            this.dtFrom.Format = DateTimePickerFormat.Short;
            this.dtFrom.Width = 110;
            this.dtTo.Format = DateTimePickerFormat.Short;
            this.dtTo.Width = 110;
            this.btnClaimNo.Text = "Find";
            this.btnClaimNo.Click += this.btnClaimNo_Click;
            this.btnName.Text = "Find";
            this.btnName.Click += this.btnName_Click;
            this.btnBatch.Text = "Find";
            this.btnBatch.Click += this.btnBatch_Click;
            this.btnDates.Text = "Find";
            this.btnDates.Click += this.btnDates_Click;
            this.btnProviders.Text = "Find";
            this.btnProviders.Click += this.btnProviders_Click;
            this.btnPeople.Text = "People";
            this.btnPeople.Click += this.btnPeople_Click;
            this.btnPayers.Text = "Payers";
            this.btnPayers.Click += this.btnPayers_Click;
            this.btnServiceProviders.Text = "Service providers";
            this.btnServiceProviders.AutoSize = true;
            this.btnServiceProviders.Click += this.btnServiceProviders_Click;
            foreach (FlowLayoutPanel bar in new[] { barClaims, barBrowse, barLists })
            {
                bar.Dock = DockStyle.Top;
                bar.AutoSize = true;
                bar.Padding = new Padding(3);
            }
            this.barClaims.Controls.AddRange(new Control[] {
                lblClaimNo, txtClaimNo, btnClaimNo, lblFirst, txtFirst, lblLast, txtLast, btnName,
                lblBatch, txtBatch, btnBatch, lblFrom, dtFrom, lblTo, dtTo, btnDates });
            this.barBrowse.Controls.AddRange(new Control[] {
                lblProvLast, txtProvLast, lblProvFirst, txtProvFirst, btnProviders });
            this.barLists.Controls.AddRange(new Control[] {
                lblListLast, txtListLast, lblListFirst, txtListFirst, btnPeople, btnPayers, btnServiceProviders });
            //
            // grids, each filling its group box
            //
            this.gridClaims.SelectionChanged += this.gridClaims_SelectionChanged;
            this.gridProviders.SelectionChanged += this.browse_SelectionChanged;
            this.gridSubscribers.SelectionChanged += this.browse_SelectionChanged;
            this.gridPatients.SelectionChanged += this.browse_SelectionChanged;
            this.gridPatients.CellDoubleClick += this.gridPatients_CellDoubleClick;
            this.gridList.Dock = DockStyle.Fill;
            this.grpClaims.Text = "Claims";
            this.grpClaims.Controls.Add(this.gridClaims);
            this.grpLines.Text = "Service lines";
            this.grpLines.Controls.Add(this.gridLines);
            this.grpDiag.Text = "Diagnosis codes";
            this.grpDiag.Controls.Add(this.gridDiag);
            this.grpProviders.Text = "Billing providers";
            this.grpProviders.Controls.Add(this.gridProviders);
            this.grpSubscribers.Text = "Subscribers of the selected provider";
            this.grpSubscribers.Controls.Add(this.gridSubscribers);
            this.grpPatients.Text = "Patients of the selected subscriber (their claims go to the Claims tab; double-click to go there)";
            this.grpPatients.Controls.Add(this.gridPatients);
            foreach (GroupBox g in new[] { grpClaims, grpLines, grpDiag, grpProviders, grpSubscribers, grpPatients })
            {
                g.Dock = DockStyle.Fill;
                g.Controls[0].Dock = DockStyle.Fill;
            }
            //
            // splitClaims: claims above, service lines and diagnosis codes below
            //
            this.splitClaims.Dock = DockStyle.Fill;
            this.splitClaims.Orientation = Orientation.Horizontal;
            this.splitClaims.Panel1.Controls.Add(this.grpClaims);
            this.splitClaims.Panel2.Controls.Add(this.splitLines);
            this.splitLines.Dock = DockStyle.Fill;
            this.splitLines.Panel1.Controls.Add(this.grpLines);
            this.splitLines.Panel2.Controls.Add(this.grpDiag);
            //
            // tableBrowse: providers, subscribers, patients
            //
            this.tableBrowse.Dock = DockStyle.Fill;
            this.tableBrowse.ColumnCount = 1;
            this.tableBrowse.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableBrowse.RowCount = 3;
            for (int i = 0; i < 3; i++)
                this.tableBrowse.RowStyles.Add(new RowStyle(SizeType.Percent, 33.3F));
            this.tableBrowse.Controls.Add(this.grpProviders, 0, 0);
            this.tableBrowse.Controls.Add(this.grpSubscribers, 0, 1);
            this.tableBrowse.Controls.Add(this.grpPatients, 0, 2);
            //
            // tabs
            //
            this.tabClaims.Text = "Claims";
            this.tabClaims.Controls.Add(this.splitClaims);
            this.tabClaims.Controls.Add(this.barClaims);
            this.tabBrowse.Text = "Browse";
            this.tabBrowse.Controls.Add(this.tableBrowse);
            this.tabBrowse.Controls.Add(this.barBrowse);
            this.tabLists.Text = "Lists";
            this.tabLists.Controls.Add(this.gridList);
            this.tabLists.Controls.Add(this.barLists);
            this.tabs.Dock = DockStyle.Fill;
            this.tabs.Controls.Add(this.tabClaims);
            this.tabs.Controls.Add(this.tabBrowse);
            this.tabs.Controls.Add(this.tabLists);
            //
            // ClaimsWindow
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 650);
            this.Controls.Add(this.tabs);
            this.Name = "ClaimsWindow";
            this.Text = "Claims (837)";
            foreach (ISupportInitialize g in grids())
                g.EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        DataGridView[] grids()
        {
            return new[] { gridClaims, gridLines, gridDiag, gridProviders, gridSubscribers, gridPatients, gridList };
        }

        private TabControl tabs = new TabControl();
        private TabPage tabClaims = new TabPage(), tabBrowse = new TabPage(), tabLists = new TabPage();
        private FlowLayoutPanel barClaims = new FlowLayoutPanel(), barBrowse = new FlowLayoutPanel(),
            barLists = new FlowLayoutPanel();
        private Label lblClaimNo = new Label(), lblFirst = new Label(), lblLast = new Label(),
            lblBatch = new Label(), lblFrom = new Label(), lblTo = new Label(), lblProvLast = new Label(),
            lblProvFirst = new Label(), lblListLast = new Label(), lblListFirst = new Label();
        private TextBox txtClaimNo = new TextBox(), txtFirst = new TextBox(), txtLast = new TextBox(),
            txtBatch = new TextBox(), txtProvLast = new TextBox(), txtProvFirst = new TextBox(),
            txtListLast = new TextBox(), txtListFirst = new TextBox();
        private DateTimePicker dtFrom = new DateTimePicker(), dtTo = new DateTimePicker();
        private Button btnClaimNo = new Button(), btnName = new Button(), btnBatch = new Button(),
            btnDates = new Button(), btnProviders = new Button(), btnPeople = new Button(),
            btnPayers = new Button(), btnServiceProviders = new Button();
        private SplitContainer splitClaims = new SplitContainer(), splitLines = new SplitContainer();
        private TableLayoutPanel tableBrowse = new TableLayoutPanel();
        private GroupBox grpClaims = new GroupBox(), grpLines = new GroupBox(), grpDiag = new GroupBox(),
            grpProviders = new GroupBox(), grpSubscribers = new GroupBox(), grpPatients = new GroupBox();
        private DataGridView gridClaims = new DataGridView(), gridLines = new DataGridView(),
            gridDiag = new DataGridView(), gridProviders = new DataGridView(),
            gridSubscribers = new DataGridView(), gridPatients = new DataGridView(),
            gridList = new DataGridView();
    }
}
