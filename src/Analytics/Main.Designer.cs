namespace Calvirix.Hipaa.Analytics
{
    partial class Main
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
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReflection = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWindows = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuClaims = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPayments = new System.Windows.Forms.ToolStripMenuItem();
            this.grp837 = new System.Windows.Forms.GroupBox();
            this.lblDb837 = new System.Windows.Forms.Label();
            this.txtCon837 = new System.Windows.Forms.TextBox();
            this.btnSave837 = new System.Windows.Forms.Button();
            this.btnCreate837 = new System.Windows.Forms.Button();
            this.btnClear837 = new System.Windows.Forms.Button();
            this.btnPost837 = new System.Windows.Forms.Button();
            this.grp835 = new System.Windows.Forms.GroupBox();
            this.lblDb835 = new System.Windows.Forms.Label();
            this.txtCon835 = new System.Windows.Forms.TextBox();
            this.btnSave835 = new System.Windows.Forms.Button();
            this.btnCreate835 = new System.Windows.Forms.Button();
            this.btnClear835 = new System.Windows.Forms.Button();
            this.btnPost835 = new System.Windows.Forms.Button();
            this.menuStrip.SuspendLayout();
            this.grp837.SuspendLayout();
            this.grp835.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuWindows, this.mnuTools });
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(640, 24);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuReflection });
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.Text = "&Tools";
            // 
            // mnuReflection
            // 
            this.mnuReflection.Name = "mnuReflection";
            this.mnuReflection.Text = "&Data type listing";
            this.mnuReflection.Click += new System.EventHandler(this.mnuReflection_Click);
            // 
            // mnuWindows
            // 
            this.mnuWindows.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuClaims, this.mnuPayments });
            this.mnuWindows.Name = "mnuWindows";
            this.mnuWindows.Text = "&Windows";
            // 
            // mnuClaims
            // 
            this.mnuClaims.Name = "mnuClaims";
            this.mnuClaims.Text = "&Claims (837)";
            this.mnuClaims.Click += new System.EventHandler(this.mnuClaims_Click);
            // 
            // mnuPayments
            // 
            this.mnuPayments.Name = "mnuPayments";
            this.mnuPayments.Text = "&Payments (835)";
            this.mnuPayments.Click += new System.EventHandler(this.mnuPayments_Click);
            // 
            // grp837
            // 
            this.grp837.Controls.Add(this.lblDb837);
            this.grp837.Controls.Add(this.txtCon837);
            this.grp837.Controls.Add(this.btnSave837);
            this.grp837.Controls.Add(this.btnCreate837);
            this.grp837.Controls.Add(this.btnClear837);
            this.grp837.Controls.Add(this.btnPost837);
            this.grp837.Location = new System.Drawing.Point(12, 36);
            this.grp837.Name = "grp837";
            this.grp837.Size = new System.Drawing.Size(616, 110);
            this.grp837.Text = "837 claims database";
            // 
            // lblDb837
            // 
            this.lblDb837.Location = new System.Drawing.Point(10, 20);
            this.lblDb837.Name = "lblDb837";
            this.lblDb837.Size = new System.Drawing.Size(596, 20);
            // 
            // txtCon837
            // 
            this.txtCon837.Location = new System.Drawing.Point(10, 44);
            this.txtCon837.Name = "txtCon837";
            this.txtCon837.Size = new System.Drawing.Size(510, 20);
            // 
            // btnSave837
            // 
            this.btnSave837.Location = new System.Drawing.Point(526, 42);
            this.btnSave837.Name = "btnSave837";
            this.btnSave837.Size = new System.Drawing.Size(80, 24);
            this.btnSave837.Tag = "837";
            this.btnSave837.Text = "Save";
            this.btnSave837.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCreate837
            // 
            this.btnCreate837.Location = new System.Drawing.Point(10, 74);
            this.btnCreate837.Name = "btnCreate837";
            this.btnCreate837.Size = new System.Drawing.Size(120, 24);
            this.btnCreate837.Tag = "837";
            this.btnCreate837.Text = "Create database";
            this.btnCreate837.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnClear837
            // 
            this.btnClear837.Location = new System.Drawing.Point(136, 74);
            this.btnClear837.Name = "btnClear837";
            this.btnClear837.Size = new System.Drawing.Size(120, 24);
            this.btnClear837.Tag = "837";
            this.btnClear837.Text = "Clear database";
            this.btnClear837.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnPost837
            // 
            this.btnPost837.Location = new System.Drawing.Point(262, 74);
            this.btnPost837.Name = "btnPost837";
            this.btnPost837.Size = new System.Drawing.Size(120, 24);
            this.btnPost837.Tag = "837";
            this.btnPost837.Text = "Post file...";
            this.btnPost837.Click += new System.EventHandler(this.btnPost_Click);
            // 
            // grp835
            // 
            this.grp835.Controls.Add(this.lblDb835);
            this.grp835.Controls.Add(this.txtCon835);
            this.grp835.Controls.Add(this.btnSave835);
            this.grp835.Controls.Add(this.btnCreate835);
            this.grp835.Controls.Add(this.btnClear835);
            this.grp835.Controls.Add(this.btnPost835);
            this.grp835.Location = new System.Drawing.Point(12, 156);
            this.grp835.Name = "grp835";
            this.grp835.Size = new System.Drawing.Size(616, 110);
            this.grp835.Text = "835 payments database";
            // 
            // lblDb835
            // 
            this.lblDb835.Location = new System.Drawing.Point(10, 20);
            this.lblDb835.Name = "lblDb835";
            this.lblDb835.Size = new System.Drawing.Size(596, 20);
            // 
            // txtCon835
            // 
            this.txtCon835.Location = new System.Drawing.Point(10, 44);
            this.txtCon835.Name = "txtCon835";
            this.txtCon835.Size = new System.Drawing.Size(510, 20);
            // 
            // btnSave835
            // 
            this.btnSave835.Location = new System.Drawing.Point(526, 42);
            this.btnSave835.Name = "btnSave835";
            this.btnSave835.Size = new System.Drawing.Size(80, 24);
            this.btnSave835.Tag = "835";
            this.btnSave835.Text = "Save";
            this.btnSave835.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCreate835
            // 
            this.btnCreate835.Location = new System.Drawing.Point(10, 74);
            this.btnCreate835.Name = "btnCreate835";
            this.btnCreate835.Size = new System.Drawing.Size(120, 24);
            this.btnCreate835.Tag = "835";
            this.btnCreate835.Text = "Create database";
            this.btnCreate835.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnClear835
            // 
            this.btnClear835.Location = new System.Drawing.Point(136, 74);
            this.btnClear835.Name = "btnClear835";
            this.btnClear835.Size = new System.Drawing.Size(120, 24);
            this.btnClear835.Tag = "835";
            this.btnClear835.Text = "Clear database";
            this.btnClear835.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnPost835
            // 
            this.btnPost835.Location = new System.Drawing.Point(262, 74);
            this.btnPost835.Name = "btnPost835";
            this.btnPost835.Size = new System.Drawing.Size(120, 24);
            this.btnPost835.Tag = "835";
            this.btnPost835.Text = "Post file...";
            this.btnPost835.Click += new System.EventHandler(this.btnPost_Click);
            // 
            // Main
            // 
            this.ClientSize = new System.Drawing.Size(640, 280);
            this.Controls.Add(this.grp837);
            this.Controls.Add(this.grp835);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "Main";
            this.Text = "Analytics";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.grp837.ResumeLayout(false);
            this.grp837.PerformLayout();
            this.grp835.ResumeLayout(false);
            this.grp835.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem mnuTools;
        private System.Windows.Forms.ToolStripMenuItem mnuReflection;
        private System.Windows.Forms.ToolStripMenuItem mnuWindows;
        private System.Windows.Forms.ToolStripMenuItem mnuClaims;
        private System.Windows.Forms.ToolStripMenuItem mnuPayments;
        private System.Windows.Forms.GroupBox grp837;
        private System.Windows.Forms.Label lblDb837;
        private System.Windows.Forms.TextBox txtCon837;
        private System.Windows.Forms.Button btnSave837;
        private System.Windows.Forms.Button btnCreate837;
        private System.Windows.Forms.Button btnClear837;
        private System.Windows.Forms.Button btnPost837;
        private System.Windows.Forms.GroupBox grp835;
        private System.Windows.Forms.Label lblDb835;
        private System.Windows.Forms.TextBox txtCon835;
        private System.Windows.Forms.Button btnSave835;
        private System.Windows.Forms.Button btnCreate835;
        private System.Windows.Forms.Button btnClear835;
        private System.Windows.Forms.Button btnPost835;
    }
}
