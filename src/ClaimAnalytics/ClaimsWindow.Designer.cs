namespace Calvirix.Hipaa.ClaimAnalytics
{
    partial class ClaimsWindow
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
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Three tabs, each a bar of search fields over its grids.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabs = new System.Windows.Forms.TabControl();
            this.tabClaims = new System.Windows.Forms.TabPage();
            this.tabBrowse = new System.Windows.Forms.TabPage();
            this.tabLists = new System.Windows.Forms.TabPage();
            this.barClaims = new System.Windows.Forms.FlowLayoutPanel();
            this.lblClaimNo = new System.Windows.Forms.Label();
            this.txtClaimNo = new System.Windows.Forms.TextBox();
            this.btnClaimNo = new System.Windows.Forms.Button();
            this.lblFirst = new System.Windows.Forms.Label();
            this.txtFirst = new System.Windows.Forms.TextBox();
            this.lblLast = new System.Windows.Forms.Label();
            this.txtLast = new System.Windows.Forms.TextBox();
            this.btnName = new System.Windows.Forms.Button();
            this.lblBatch = new System.Windows.Forms.Label();
            this.txtBatch = new System.Windows.Forms.TextBox();
            this.btnBatch = new System.Windows.Forms.Button();
            this.lblFrom = new System.Windows.Forms.Label();
            this.dtFrom = new System.Windows.Forms.DateTimePicker();
            this.lblTo = new System.Windows.Forms.Label();
            this.dtTo = new System.Windows.Forms.DateTimePicker();
            this.btnDates = new System.Windows.Forms.Button();
            this.splitClaims = new System.Windows.Forms.SplitContainer();
            this.splitLines = new System.Windows.Forms.SplitContainer();
            this.grpClaims = new System.Windows.Forms.GroupBox();
            this.grpLines = new System.Windows.Forms.GroupBox();
            this.grpDiag = new System.Windows.Forms.GroupBox();
            this.gridClaims = new System.Windows.Forms.DataGridView();
            this.gridLines = new System.Windows.Forms.DataGridView();
            this.gridDiag = new System.Windows.Forms.DataGridView();
            this.barBrowse = new System.Windows.Forms.FlowLayoutPanel();
            this.lblProvLast = new System.Windows.Forms.Label();
            this.txtProvLast = new System.Windows.Forms.TextBox();
            this.lblProvFirst = new System.Windows.Forms.Label();
            this.txtProvFirst = new System.Windows.Forms.TextBox();
            this.btnProviders = new System.Windows.Forms.Button();
            this.tableBrowse = new System.Windows.Forms.TableLayoutPanel();
            this.grpProviders = new System.Windows.Forms.GroupBox();
            this.grpSubscribers = new System.Windows.Forms.GroupBox();
            this.grpPatients = new System.Windows.Forms.GroupBox();
            this.gridProviders = new System.Windows.Forms.DataGridView();
            this.gridSubscribers = new System.Windows.Forms.DataGridView();
            this.gridPatients = new System.Windows.Forms.DataGridView();
            this.barLists = new System.Windows.Forms.FlowLayoutPanel();
            this.lblListLast = new System.Windows.Forms.Label();
            this.txtListLast = new System.Windows.Forms.TextBox();
            this.lblListFirst = new System.Windows.Forms.Label();
            this.txtListFirst = new System.Windows.Forms.TextBox();
            this.btnPeople = new System.Windows.Forms.Button();
            this.btnPayers = new System.Windows.Forms.Button();
            this.btnServiceProviders = new System.Windows.Forms.Button();
            this.gridList = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.gridClaims)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLines)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDiag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridProviders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSubscribers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPatients)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridList)).BeginInit();
            this.SuspendLayout();
            //
            // labels, text boxes and buttons of the bars
            //
            foreach (System.Windows.Forms.Label l in new[] { lblClaimNo, lblFirst, lblLast, lblBatch, lblFrom, lblTo, lblProvLast, lblProvFirst, lblListLast, lblListFirst })
            {
                l.AutoSize = true;
                l.Anchor = System.Windows.Forms.AnchorStyles.Left;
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
            this.txtClaimNo.Name = "txtClaimNo";
            this.txtClaimNo.Width = 110;
            this.txtFirst.Name = "txtFirst";
            this.txtLast.Name = "txtLast";
            this.txtBatch.Name = "txtBatch";
            this.txtProvLast.Name = "txtProvLast";
            this.txtProvFirst.Name = "txtProvFirst";
            this.txtListLast.Name = "txtListLast";
            this.txtListFirst.Name = "txtListFirst";
            this.dtFrom.Name = "dtFrom";
            this.dtFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtFrom.Width = 110;
            this.dtTo.Name = "dtTo";
            this.dtTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtTo.Width = 110;
            this.btnClaimNo.Text = "Find";
            this.btnClaimNo.Click += new System.EventHandler(this.btnClaimNo_Click);
            this.btnName.Text = "Find";
            this.btnName.Click += new System.EventHandler(this.btnName_Click);
            this.btnBatch.Text = "Find";
            this.btnBatch.Click += new System.EventHandler(this.btnBatch_Click);
            this.btnDates.Text = "Find";
            this.btnDates.Click += new System.EventHandler(this.btnDates_Click);
            this.btnProviders.Text = "Find";
            this.btnProviders.Click += new System.EventHandler(this.btnProviders_Click);
            this.btnPeople.Text = "People";
            this.btnPeople.Click += new System.EventHandler(this.btnPeople_Click);
            this.btnPayers.Text = "Payers";
            this.btnPayers.Click += new System.EventHandler(this.btnPayers_Click);
            this.btnServiceProviders.Text = "Service providers";
            this.btnServiceProviders.AutoSize = true;
            this.btnServiceProviders.Click += new System.EventHandler(this.btnServiceProviders_Click);
            foreach (System.Windows.Forms.FlowLayoutPanel bar in new[] { barClaims, barBrowse, barLists })
            {
                bar.Dock = System.Windows.Forms.DockStyle.Top;
                bar.AutoSize = true;
                bar.Padding = new System.Windows.Forms.Padding(3);
            }
            this.barClaims.Controls.AddRange(new System.Windows.Forms.Control[] {
                lblClaimNo, txtClaimNo, btnClaimNo, lblFirst, txtFirst, lblLast, txtLast, btnName,
                lblBatch, txtBatch, btnBatch, lblFrom, dtFrom, lblTo, dtTo, btnDates });
            this.barBrowse.Controls.AddRange(new System.Windows.Forms.Control[] {
                lblProvLast, txtProvLast, lblProvFirst, txtProvFirst, btnProviders });
            this.barLists.Controls.AddRange(new System.Windows.Forms.Control[] {
                lblListLast, txtListLast, lblListFirst, txtListFirst, btnPeople, btnPayers, btnServiceProviders });
            //
            // grids, each filling its group box
            //
            this.gridClaims.Name = "gridClaims";
            this.gridClaims.SelectionChanged += new System.EventHandler(this.gridClaims_SelectionChanged);
            this.gridLines.Name = "gridLines";
            this.gridDiag.Name = "gridDiag";
            this.gridProviders.Name = "gridProviders";
            this.gridProviders.SelectionChanged += new System.EventHandler(this.gridProviders_SelectionChanged);
            this.gridSubscribers.Name = "gridSubscribers";
            this.gridSubscribers.SelectionChanged += new System.EventHandler(this.gridSubscribers_SelectionChanged);
            this.gridPatients.Name = "gridPatients";
            this.gridPatients.SelectionChanged += new System.EventHandler(this.gridPatients_SelectionChanged);
            this.gridPatients.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridPatients_CellDoubleClick);
            this.gridList.Name = "gridList";
            this.gridList.Dock = System.Windows.Forms.DockStyle.Fill;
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
            foreach (System.Windows.Forms.GroupBox g in new[] { grpClaims, grpLines, grpDiag, grpProviders, grpSubscribers, grpPatients })
            {
                g.Dock = System.Windows.Forms.DockStyle.Fill;
                g.Controls[0].Dock = System.Windows.Forms.DockStyle.Fill;
            }
            //
            // splitClaims: claims above, service lines and diagnosis codes below
            //
            this.splitClaims.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitClaims.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitClaims.Panel1.Controls.Add(this.grpClaims);
            this.splitClaims.Panel2.Controls.Add(this.splitLines);
            this.splitLines.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitLines.Panel1.Controls.Add(this.grpLines);
            this.splitLines.Panel2.Controls.Add(this.grpDiag);
            //
            // tableBrowse: providers, subscribers, patients
            //
            this.tableBrowse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableBrowse.ColumnCount = 1;
            this.tableBrowse.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableBrowse.RowCount = 3;
            for (int i = 0; i < 3; i++)
                this.tableBrowse.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.3F));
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
            this.tabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabs.Controls.Add(this.tabClaims);
            this.tabs.Controls.Add(this.tabBrowse);
            this.tabs.Controls.Add(this.tabLists);
            //
            // ClaimsWindow
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 650);
            this.Controls.Add(this.tabs);
            this.Name = "ClaimsWindow";
            this.Text = "Claims (837)";
            ((System.ComponentModel.ISupportInitialize)(this.gridClaims)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLines)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDiag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridProviders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSubscribers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPatients)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridList)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabs;
        private System.Windows.Forms.TabPage tabClaims, tabBrowse, tabLists;
        private System.Windows.Forms.FlowLayoutPanel barClaims, barBrowse, barLists;
        private System.Windows.Forms.Label lblClaimNo, lblFirst, lblLast, lblBatch, lblFrom, lblTo, lblProvLast, lblProvFirst, lblListLast, lblListFirst;
        private System.Windows.Forms.TextBox txtClaimNo, txtFirst, txtLast, txtBatch, txtProvLast, txtProvFirst, txtListLast, txtListFirst;
        private System.Windows.Forms.DateTimePicker dtFrom, dtTo;
        private System.Windows.Forms.Button btnClaimNo, btnName, btnBatch, btnDates, btnProviders, btnPeople, btnPayers, btnServiceProviders;
        private System.Windows.Forms.SplitContainer splitClaims, splitLines;
        private System.Windows.Forms.TableLayoutPanel tableBrowse;
        private System.Windows.Forms.GroupBox grpClaims, grpLines, grpDiag, grpProviders, grpSubscribers, grpPatients;
        private System.Windows.Forms.DataGridView gridClaims, gridLines, gridDiag, gridProviders, gridSubscribers, gridPatients, gridList;
    }
}
