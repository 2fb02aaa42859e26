/*
 * Runs the claims window's SelectDb queries against one shared database and checks the values they
 * return. xUnit builds ClaimsDb once for the whole class through IClassFixture and hands it to
 * every test's constructor. The constructor points the static SelectDb.ConnectionString at that
 * database, so the static must be set before any query runs. The helpers column and id turn a
 * DataTable into something a test can compare: a sorted set of distinct values, or the ID of the
 * single matching row. Several tests chain their calls, feeding an ID from one result into the
 * next query.
 */
using System;
using System.Data;
using System.Linq;
using Calvirix.Hipaa.App.SqlUtil;
using Calvirix.Hipaa.ClaimAnalytics;
using Xunit;

namespace Analytics.Tests
{
    /// <summary>
    /// One 837 database for the claims tests: 837p.x12 (batch BATCH20240115A of 15 January 2024
    /// 10:30) and 837i.x12 (IBATCH0001 of 20 January 2024) posted.
    /// </summary>
    public class ClaimsDb
    {
        /// <summary>
        /// Built once per ClaimsDb, and so once for the class, by posting both files into a new 837
        /// database; every test reads the same claims.
        /// </summary>
        public readonly string ConnectionString = TestDb.Create("837", "837p.x12", "837i.x12");
    }

    /// <summary>
    /// The jobs of the claims window through SelectDb, and the faults mended on its path.
    /// </summary>
    public class ClaimsTests : IClassFixture<ClaimsDb>
    {
        public ClaimsTests(ClaimsDb db)
        {
            // SelectDb keeps its connection string in a static field, so each test instance must
            // set it again before it queries.
            SelectDb.ConnectionString = db.ConnectionString;
        }

        /// <summary>
        /// The distinct values of a column, sorted.
        /// </summary>
        static string[] column(DataTable t, string name)
        {
            // Trim removes the spaces that fixed-length char columns are padded with, and DBNull
            // prints as an empty string. Distinct and OrderBy make the assertion ignore row order
            // and repeats, so two service lines with the same code count once.
            return t.Rows.Cast<DataRow>().Select(r => r[name].ToString().Trim()).Distinct().OrderBy(s => s).ToArray();
        }

        static int id(DataTable t, string field, string value)
        {
            // Single throws when no row matches or more than one does, so a duplicate value fails
            // the test instead of picking a row; Convert accepts whatever numeric type the ID
            // column holds.
            return Convert.ToInt32(t.Rows.Cast<DataRow>().Single(r => r[field].ToString().Trim() == value)["ID"]);
        }

        [Fact]
        public void ClaimSearch()
        {
            DataTable claim = SelectDb.ClaimsOfPatientControlNumber("PCN1001");
            Assert.Equal(new[] { "PCN1001" }, column(claim, "PatientControlNo"));
            // This claim's ID feeds the service-line and diagnosis queries below.
            int claimID = id(claim, "PatientControlNo", "PCN1001");
            Assert.Equal(new[] { "87880", "99213" }, column(SelectDb.getSLines(claimID), "ProcedureCode"));
            Assert.Equal(new[] { "J069", "R509" }, column(SelectDb.getDiagCodes(claimID), "Code"));
            Assert.Equal(new[] { "PCN1003" }, column(SelectDb.ClaimsOfPatient("EMILY", "DOE"), "PatientControlNo"));
            Assert.Equal(new[] { "PCN1001", "PCN1002", "PCN1003" }, column(SelectDb.ClaimsOfBatchNumber("BATCH20240115A"), "PatientControlNo"));
            // The range starts after the day of the first batch, so only the claim from the later
            // file, whose number is ICN2001, comes back.
            Assert.Equal(new[] { "ICN2001" }, column(SelectDb.ClaimsOfDateRange(new DateTime(2024, 1, 16), new DateTime(2024, 1, 31)), "PatientControlNo"));
        }

        [Fact]
        public void Browse()
        {
            DataTable providers = SelectDb.BillingProviders("RIVERSIDE", null);
            int providerID = id(providers, "NPI", "1234567893");
            // Null names together with a provider ID filter by that provider alone.
            DataTable subscribers = SelectDb.SubscribersOfProvider(null, null, providerID);
            Assert.Equal(new[] { "DOE", "SMITH" }, column(subscribers, "LastName"));
            DataTable patients = SelectDb.PatientsOfSubscriber(null, null, id(subscribers, "LastName", "DOE"));
            Assert.Equal(new[] { "EMILY" }, column(patients, "FirstName"));
            Assert.Equal(new[] { "PCN1003" }, column(SelectDb.ClaimsOfPatient(id(patients, "FirstName", "EMILY")), "PatientControlNo"));
        }

        [Fact]
        public void Lists()
        {
            Assert.Equal(new[] { "EMILY", "ROBERT" }, column(SelectDb.SearchPerson("DOE", null), "First Name"));
            Assert.Equal(new[] { "ACME01" }, column(SelectDb.SearchPayers("ACME"), "Payer ID"));
            DataTable svc = SelectDb.ServiceProviders("MERCY", null);
            Assert.Equal(new[] { "1669876543" }, column(svc, "NPI"));
            Assert.Equal(new[] { "EUGENE" }, column(svc, "City"));
        }

        /// <summary>
        /// Each kind of link cell, resolved as the window resolves it.
        /// </summary>
        [Fact]
        public void LinkedRecords()
        {
            DataRow claim = SelectDb.ClaimsOfPatientControlNumber("PCN1003").Rows[0];
            // Builds the selection event that a link cell raises and passes it to
            // ClaimsWindow.Describe with the column name; the returned text is checked with
            // Contains.
            Func<DataRow, string, DbGridLinkedColumnType, string> open = (row, key, type) => ClaimsWindow.Describe(
                new DbGridSelectionEventArg { ID = Convert.ToInt32(row[key]), LinkedType = type }, key);
            Assert.Contains("EMILY DOE", open(claim, "PatientID", DbGridLinkedColumnType.Person));
            Assert.Contains("MARCUS WELBY", open(claim, "ReferringProviderID", DbGridLinkedColumnType.Provider));
            // Here the query is called with names and 0, not with the ID that Browse passes.
            DataRow patient = SelectDb.PatientsOfSubscriber("DOE", "EMILY", 0).Rows[0];
            Assert.Contains("ROBERT DOE", open(patient, "SubscriberID", DbGridLinkedColumnType.Person));
            DataRow sub = SelectDb.SubscribersOfProvider("BROWN", "LINDA", 0).Rows[0];
            Assert.Contains("ACME HEALTH PLAN", open(sub, "PayerID", DbGridLinkedColumnType.Payer));
            Assert.Contains("MERCY GENERAL HOSPITAL", open(sub, "BillingProviderID", DbGridLinkedColumnType.Provider));
        }

        [Fact]
        public void SubscriberRelationColumnIsFilled()
        {
            // The grid column is found by its header text; its DbField must exist in the query
            // result, or the grid cell would stay empty.
            DbGridColumn relation = GridColumns.SubscriberTableGrid().Single(c => c.Text == "Relation");
            DataTable subscribers = SelectDb.SubscribersOfProvider("BROWN", "LINDA", 0);
            Assert.True(subscribers.Columns.Contains(relation.DbField));
            Assert.Equal("18", subscribers.Rows[0][relation.DbField].ToString().Trim());
        }

        [Fact]
        public void AddressWithoutAddress2IsListed()
        {
            // A person with no second address line shows only the first line, with no trailing
            // separator; a provider with two lines shows them joined by ", ".
            Assert.Equal(new[] { "12 PINE ROAD" }, column(SelectDb.SearchPerson("BROWN", "LINDA"), "Address"));
            Assert.Equal(new[] { "100 MAIN STREET, SUITE 200" }, column(SelectDb.ServiceProviders("RIVERSIDE", null), "Address"));
        }

        [Fact]
        public void DateRangeTakesAllOfItsLastDay()
        {
            // The range ends on the batch's own day, and the batch is dated 10:30 that day. A
            // bound taken as midnight would exclude all three claims.
            DataTable claims = SelectDb.ClaimsOfDateRange(new DateTime(2024, 1, 1), new DateTime(2024, 1, 15));
            Assert.Equal(new[] { "PCN1001", "PCN1002", "PCN1003" }, column(claims, "PatientControlNo"));
        }
    }
}
