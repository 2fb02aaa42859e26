/*
 * Posts an 837 professional file and reads its records back level by level, from billing provider
 * through subscribers, patients and claims to diagnosis codes and other-subscriber data. Each
 * Retrieve call takes an ID read from the level above. A second test works the DAL directly on one
 * connection with an explicit transaction, checking returned identities, rollback and the errors
 * raised by failing inserts. A third checks that DbField.Convert takes values and SQL types from
 * an object's properties.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.App.HipaaDataDb;
using Calvirix.Hipaa.App.HipaaDataDb.H837;
using Xunit;

namespace Analytics.Tests
{
    /// <summary>
    /// The library's read-back of posted records, and the database behaviour it rests on.
    /// </summary>
    public class ReadBackTests
    {
        [Fact]
        public void PostedClaimsReadBackThroughTheLibrary()
        {
            string con = TestDb.Create("837", "837p.x12");
            // The fresh database holds one functional group, so GS ID 1 is the file's.
            DbBillingProvider bp = DbBillingProvider.RetrieveManyByGSId(con, 1).Single();
            Assert.Equal(bp.ProviderID, DbBillingProvider.RetrieveOneByID(con, bp.ID).ProviderID);
            Assert.Equal("RIVERSIDE FAMILY CLINIC", DbProvider.RetrieveById(con, bp.ProviderID).Name.Last);
            // PayToID is nullable; here the pay-to provider is a separate record with its own
            // address.
            Assert.Equal("PO BOX 4500", DbProvider.RetrieveById(con, bp.PayToID.Value).Address.Address1);

            var subscribers = DbSubscriber.RetrieveClaimsByID(con, bp.ID);
            Assert.Equal(2, subscribers.Count);
            // The assertions rely on the subscriber list's order, with the dependent's parent
            // second.
            DbSubscriber parent = DbSubscriber.RetrieveOneByID(con, subscribers[1].ID);
            DbPerson robert = DbPerson.RetrieveById(con, parent.PersonID.Value);
            Assert.Equal("ROBERT", robert.Name.First);
            // Concatenating the three parts checks that all of them are blank for this subscriber.
            Assert.Equal("", robert.Address.Address1 + robert.Address.City + robert.Address.Zip);
            Assert.Equal("ACME HEALTH PLAN", DbPayer.RetrieveById(con, parent.PayerID.Value).PayerName);

            // A dependent patient's name (NM1*QC) carries no ID.
            DbPatient dependent = DbPatient.RetrieveManyByGSId(con, parent.ID).Single();
            // The dependent is found by passing the second subscriber's ID to RetrieveManyByGSId.
            DbPerson emily = DbPerson.RetrieveById(con, DbPatient.RetrieveOneByID(con, dependent.ID).PersonID);
            Assert.Equal("EMILY", emily.Name.First);
            Assert.Equal(new DateTime(2012, 8, 15), emily.DOB);

            DbPatient self = DbPatient.RetrieveManyByGSId(con, subscribers[0].ID).Single();
            // Claims come back in control-number order, so claims[0] is PCN1001.
            var claims = DbClaim.RetrieveClaimsByID(con, self.ID);
            Assert.Equal(new[] { "PCN1001", "PCN1002" }, claims.Select(c => c.PatientControlNo));
            DbClaim claim = DbClaim.RetrieveOneByID(con, claims[0].ID);
            Assert.Equal(185m, claim.TotalCharge);
            Assert.Equal(20m, claim.PatientPaid);

            Assert.Equal(new[] { "J069", "R509" }, DbDiagCode.RetrieveDiagCodesByClaimID(con, claim.ID).Select(d => d.Code));
            var other = DbOtherSubscriber.RetrieveOtherSubscribersByID(con, claim.ID).Single();
            Assert.Equal(80m, other.PayerPaidAmount);
            Assert.Equal("SMICLM4455", other.PayerControlNo);
        }

        [Fact]
        public void InsertsReturnIdentitiesAndRollBackInATransaction()
        {
            // An empty 835 database, so Payers starts with no rows and the next identity is 1.
            string con = TestDb.Create("835");
            using (SqlConnection c = new SqlConnection(con))
            {
                c.Open();
                // Every DAL call given ctx runs on this connection inside its transaction.
                DbCtx ctx = new DbCtx(c, c.BeginTransaction());
                var payer = new[] { new DbField("Name", "A PAYER", SqlDbType.VarChar) }.ToList();
                // Insert returns the new row's identity: 1, then 2 for the same fields inserted
                // again.
                Assert.Equal(1, DAL.Insert("Payers", payer, ctx));
                Assert.Equal(2, DAL.Insert("Payers", payer, ctx));
                // DalSelect.Select returns the number of rows the query read, here both inserts
                // made inside the transaction.
                Assert.Equal(2, DalSelect.Select("Select * From Payers", ctx));
                ctx.txn.Rollback();
                // After rollback, a context with no transaction sees neither insert.
                Assert.Equal(0, DalSelect.Select("Select * From Payers", new DbCtx(c, null)));

                // The old transaction is finished, so ctx gets a fresh one for the failing
                // inserts.
                ctx.txn = c.BeginTransaction();
                var fk = new[] { new DbField("ProviderID", 99, SqlDbType.Int) }.ToList();
                // No provider 99 exists in the empty database, and the rejected insert surfaces as
                // SqlException.
                Assert.Throws<SqlException>(() => DAL.Insert("Payees", fk, ctx));
                Assert.Throws<SqlException>(() => DAL.Insert("NoSuchTable", payer, ctx));
            }
        }

        [Fact]
        public void ConvertedFieldsTakeEachObjectsValuesAndTypes()
        {
            // Fields are created with names only; Convert supplies their values and types.
            var fields = new[] { new DbField("TotalCharge"), new DbField("CurrentDate") }.ToList();
            DbField.Convert(new DbClaim { TotalCharge = 185m, CurrentDate = new DateTime(2024, 1, 15) }, fields);
            // The types follow the properties' CLR types: decimal gives Decimal and DateTime gives
            // DateTime.
            Assert.Equal(new[] { SqlDbType.Decimal, SqlDbType.DateTime }, fields.Select(f => f.FieldType).ToArray());
            // The same list is converted again from a claim with nothing set, and every value is
            // replaced with DBNull.
            DbField.Convert(new DbClaim(), fields);
            Assert.All(fields, f => Assert.Equal(DBNull.Value, f.Value));
        }
    }
}
