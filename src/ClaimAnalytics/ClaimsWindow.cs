using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Calvirix.Util;
using Calvirix.Hipaa.App.SqlUtil;
using Calvirix.Hipaa.App.HipaaDataDb;
using Calvirix.Hipaa.App.HipaaDataDb.H837;
using Calvirix.Hipaa.Analytics.Properties;

namespace Calvirix.Hipaa.ClaimAnalytics
{
    /// <summary>
    /// The claims window on the 837 database: claim search (Claims tab), billing provider →
    /// subscriber → patient → claims browsing (Browse tab) and name lists (Lists tab). Grids are
    /// laid out by GridColumns; a link cell opens the person, provider or payer it points at.
    /// </summary>
    internal partial class ClaimsWindow : Form
    {
        public ClaimsWindow()
        {
            InitializeComponent();
            SelectDb.ConnectionString = Settings.Default.DbConnectionString837;
            foreach (DataGridView g in grids())
            {
                g.ReadOnly = true;
                g.AllowUserToAddRows = g.AllowUserToDeleteRows = g.MultiSelect = false;
                g.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                g.CellContentClick += grid_CellContentClick;
            }
            SetColumns(gridClaims, GridColumns.ClaimTableGrid());
            SetColumns(gridLines, GridColumns.SLTableGrid());
            SetColumns(gridDiag, GridColumns.DiagCodeTableGrid());
            SetColumns(gridProviders, GridColumns.ProviderTableGrid());
            SetColumns(gridSubscribers, GridColumns.SubscriberTableGrid());
            SetColumns(gridPatients, GridColumns.PatientTableGrid());
        }

        #region Grids
        /// <summary>
        /// Lays a grid out from a column list: one column per entry, bound to its DbField, headed by
        /// its Text and formatted by its Format; LinkedLabel entries become link columns. Each
        /// column's Tag keeps its DbGridColumn for the link handler.
        /// </summary>
        internal static void SetColumns(DataGridView grid, List<DbGridColumn> columns)
        {
            grid.AutoGenerateColumns = false;
            grid.Columns.Clear();
            foreach (DbGridColumn c in columns)
            {
                DataGridViewColumn col = c.Type == DbGridColumnType.LinkedLabel
                    ? (DataGridViewColumn)new DataGridViewLinkColumn() : new DataGridViewTextBoxColumn();
                col.Name = c.Name;
                col.DataPropertyName = c.DbField;
                col.HeaderText = c.Text;
                col.DefaultCellStyle.Format = c.Format ?? "";
                col.Tag = c;
                grid.Columns.Add(col);
            }
        }

        /// <summary>
        /// The ID column of the grid's current row, 0 when there is none.
        /// </summary>
        static int currentID(DataGridView grid)
        {
            DataRowView row = grid.CurrentRow == null ? null : grid.CurrentRow.DataBoundItem as DataRowView;
            return row == null || row["ID"] == DBNull.Value ? 0 : Convert.ToInt32(row["ID"]);
        }

        readonly Dictionary<DataGridView, int> _shownID = new Dictionary<DataGridView, int>();

        /// <summary>
        /// The grid's current ID, and whether it moved from the one last shown (binding and code
        /// both raise selection events; each ID loads its rows once).
        /// </summary>
        bool moved(DataGridView grid, out int id)
        {
            int shown;
            id = currentID(grid);
            if (_shownID.TryGetValue(grid, out shown) && shown == id)
                return false;
            _shownID[grid] = id;
            return true;
        }

        /// <summary>
        /// Runs a database call, showing its error instead of throwing.
        /// </summary>
        static void run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Prog.Warning(ex.Message);
            }
        }

        /// <summary>
        /// A link cell's click: its value is the key the column names, passed on as a
        /// DbGridSelectionEventArg and shown as the record it points at.
        /// </summary>
        private void grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !(grid.Columns[e.ColumnIndex] is DataGridViewLinkColumn))
                return;
            object value = grid[e.ColumnIndex, e.RowIndex].Value;
            DbGridColumn col = (DbGridColumn)grid.Columns[e.ColumnIndex].Tag;
            if (value == null || value == DBNull.Value)
                return;
            DbGridSelectionEventArg arg = new DbGridSelectionEventArg
            {
                RowIndex = e.RowIndex,
                ColumnIndex = e.ColumnIndex,
                ID = Convert.ToInt32(value),
                LinkedType = col.LinkedType
            };
            run(() => MessageBox.Show(this, Describe(arg, col.DbField), col.Text));
        }
        #endregion

        #region Linked records
        /// <summary>
        /// The record a link points at, as text. Person links carry a patient's ID (PatientID) or a
        /// subscriber's (SubscriberID); Payer links a Payers ID; Provider links a Providers ID, but
        /// BillingProviderID a BillingProviders ID, whose ProviderID (from SelectDb.BillingProviders)
        /// is shown.
        /// </summary>
        internal static string Describe(DbGridSelectionEventArg arg, string keyField)
        {
            StringBuilder sb = new StringBuilder();
            switch (arg.LinkedType)
            {
                case DbGridLinkedColumnType.Person:
                    DbPerson person = null;
                    if (keyField == "SubscriberID")
                    {
                        DbSubscriber sub = SelectDb.GetSubscriberByID(arg.ID);
                        if (sub != null && sub.PersonID.HasValue)
                            person = SelectDb.GetPersonByID(sub.PersonID.Value);
                    }
                    else
                        person = SelectDb.GetPersonByPatientID(arg.ID);
                    if (person == null)
                        break;
                    line(sb, "Name", join(" ", person.Name.First, person.Name.Middle, person.Name.Last));
                    address(sb, person.Address);
                    line(sb, "Sex", person.Sex);
                    line(sb, "DOB", person.DOB.HasValue ? person.DOB.Value.ToShortDateString() : null);
                    break;
                case DbGridLinkedColumnType.Payer:
                    DbPayer payer = SelectDb.GetPayerID(arg.ID);
                    if (payer == null)
                        break;
                    line(sb, "Name", payer.PayerName);
                    address(sb, payer.Address);
                    line(sb, "Payer ID", payer.PayerID);
                    line(sb, "Other IDs", payer.PayerSecondaryIDs);
                    break;
                case DbGridLinkedColumnType.Provider:
                    int id = arg.ID;
                    if (keyField == "BillingProviderID")
                    {
                        DataRow[] bp = SelectDb.BillingProviders(null, null).Select("ID = " + id);
                        id = bp.Length == 0 ? 0 : Convert.ToInt32(bp[0]["ProviderID"]);
                    }
                    DbProvider provider = SelectDb.GetProviderByID(id);
                    if (provider == null)
                        break;
                    line(sb, "Name", join(" ", provider.Name.First, provider.Name.Middle, provider.Name.Last));
                    address(sb, provider.Address);
                    line(sb, "NPI", provider.NPI);
                    line(sb, "Tax ID", provider.TIN);
                    line(sb, "Taxonomy", provider.TaxonomyCode);
                    break;
            }
            if (sb.Length == 0)
                return "No " + arg.LinkedType.ToString().ToLower() + " record for " + keyField + " " + arg.ID + ".";
            line(sb, keyField, arg.ID.ToString());
            return sb.ToString();
        }

        static void address(StringBuilder sb, DbAddress a)
        {
            line(sb, "Address", join(", ", a.Address1, a.Address2, join(" ", a.City, a.State, a.Zip)));
        }

        static void line(StringBuilder sb, string caption, string value)
        {
            if (!string.IsNullOrEmpty(value))
                sb.Append(caption).Append(": ").Append(value).AppendLine();
        }

        /// <summary>
        /// The non-empty parts, trimmed, joined by the separator.
        /// </summary>
        static string join(string separator, params string[] parts)
        {
            return string.Join(separator, parts.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));
        }
        #endregion

        #region Claims
        void showClaims(Func<DataTable> query)
        {
            run(() => gridClaims.DataSource = query());
            gridClaims_SelectionChanged(gridClaims, EventArgs.Empty);
        }

        private void btnClaimNo_Click(object sender, EventArgs e)
        {
            showClaims(() => SelectDb.ClaimsOfPatientControlNumber(txtClaimNo.Text.Trim()));
        }

        private void btnName_Click(object sender, EventArgs e)
        {
            showClaims(() => SelectDb.ClaimsOfPatient(txtFirst.Text.Trim(), txtLast.Text.Trim()));
        }

        private void btnBatch_Click(object sender, EventArgs e)
        {
            showClaims(() => SelectDb.ClaimsOfBatchNumber(txtBatch.Text.Trim()));
        }

        private void btnDates_Click(object sender, EventArgs e)
        {
            showClaims(() => SelectDb.ClaimsOfDateRange(dtFrom.Value, dtTo.Value));
        }

        /// <summary>
        /// The selected claim's service lines and diagnosis codes; none without a selected claim.
        /// </summary>
        private void gridClaims_SelectionChanged(object sender, EventArgs e)
        {
            int id;
            if (moved(gridClaims, out id))
                run(() =>
                {
                    gridLines.DataSource = id > 0 ? SelectDb.getSLines(id) : null;
                    gridDiag.DataSource = id > 0 ? SelectDb.getDiagCodes(id) : null;
                });
        }
        #endregion

        #region Browse
        private void btnProviders_Click(object sender, EventArgs e)
        {
            run(() => gridProviders.DataSource = SelectDb.BillingProviders(txtProvLast.Text.Trim(), txtProvFirst.Text.Trim()));
            browse_SelectionChanged(gridProviders, EventArgs.Empty);
        }

        /// <summary>
        /// A selected provider shows its subscribers, a subscriber its patients, and a patient its
        /// claims in the claim grid of the Claims tab.
        /// </summary>
        private void browse_SelectionChanged(object sender, EventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            int id;
            if (!moved(grid, out id))
                return;
            if (grid == gridPatients)
            {
                if (id > 0)
                    showClaims(() => SelectDb.ClaimsOfPatient(id));
                return;
            }
            DataGridView child = grid == gridProviders ? gridSubscribers : gridPatients;
            run(() => child.DataSource = id <= 0 ? null : grid == gridProviders
                ? SelectDb.SubscribersOfProvider(null, null, id) : SelectDb.PatientsOfSubscriber(null, null, id));
            browse_SelectionChanged(child, EventArgs.Empty);
        }

        /// <summary>
        /// A double-clicked patient row shows its claims on the Claims tab.
        /// </summary>
        private void gridPatients_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            int id = currentID(gridPatients);
            if (e.RowIndex < 0 || id == 0)
                return;
            showClaims(() => SelectDb.ClaimsOfPatient(id));
            tabs.SelectedTab = tabClaims;
        }
        #endregion

        #region Lists
        private void btnPeople_Click(object sender, EventArgs e)
        {
            run(() => gridList.DataSource = SelectDb.SearchPerson(txtListLast.Text.Trim(), txtListFirst.Text.Trim()));
        }

        private void btnPayers_Click(object sender, EventArgs e)
        {
            run(() => gridList.DataSource = SelectDb.SearchPayers(txtListLast.Text.Trim()));
        }

        private void btnServiceProviders_Click(object sender, EventArgs e)
        {
            run(() => gridList.DataSource = SelectDb.ServiceProviders(txtListLast.Text.Trim(), txtListFirst.Text.Trim()));
        }
        #endregion
    }
}
