using System.Linq;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.H837;
using Xunit;

namespace Analytics.Tests
{
    /// <summary>
    /// The translator stand-in's reader, on the files of tests/data.
    /// </summary>
    public class X12Tests
    {
        static CST OnlySet(string file)
        {
            return EdiReader.ReadFile(TestDb.Data(file)).Single().Groups.Single().TransactionSets.Single();
        }

        [Fact]
        public void Reads837PAndIIntoTheModel()
        {
            CST st = OnlySet("837p.x12");
            Assert.Equal(HIPAA_STD.C837X222, st.Standard);
            Assert.Equal(-1, st.InvalidSegmentPosition);
            C837 c = (C837)st.HipaaData;
            Assert.Equal("BATCH20240115A", c.BatchReferenceNo);
            BillingProvider bp = c.BillingProviders.Single();
            Assert.Equal("PO BOX 4500", bp.PayTo.Address.Address);
            Assert.Equal("18", bp.Subscribers[0].Patients.Single().RelationshipCode);
            Claim claim = bp.Subscribers[0].Patients.Single().Claims[0];
            Assert.Equal("R509", claim.DiagCodes[1].Code);
            Assert.Equal(80m, claim.OtherSubscribers.Single().PayerPaidAmount);
            Assert.Equal("45", claim.ServiceLines[0].LineAdjudications[0].LineAdjustments[0].ReasonCode);
            Assert.Equal("EMILY", bp.Subscribers[1].Patients.Single().Person.Name.First);

            ClaimI ci = (ClaimI)((C837)OnlySet("837i.x12").HipaaData).BillingProviders[0].Subscribers[0].Patients[0].Claims[0];
            Assert.NotNull(ci.AttendingProvider);
            Assert.NotNull(ci.StatementEndDate);
        }

        [Fact]
        public void Reads835IntoTheModel()
        {
            C835 c = (C835)OnlySet("835.x12").HipaaData;
            Assert.Equal("12345678901", c.CheckOrEftNo);
            Assert.Equal(2, c.ClaimPmtGroups.Count);
            ClaimPmt claim = c.ClaimPmtGroups[1].ClaimPmts.Single();
            Assert.Equal("BROWN", claim.PatientName.Last);
            Assert.Equal("NU", claim.ServiceLinePmts[0].AdjudicatedPC.Qualifier);
            Assert.Equal("99284", claim.ServiceLinePmts[0].OriginalPC.Code);
            Assert.Equal(2, c.ProviderLevelAdjustments.Single().ProviderAdjustments.Count);
        }

        [Fact]
        public void MisplacedSegmentAndTwoInterchanges()
        {
            var sets = EdiReader.ReadFile(TestDb.Data("misplaced.x12")).Single().Groups.Single().TransactionSets;
            Assert.Equal(-1, sets[0].InvalidSegmentPosition);
            Assert.True(sets[1].InvalidSegmentPosition > 1);
            Assert.Equal(new[] { "000000401", "000000402" }, EdiReader.ReadFile(TestDb.Data("two-isa.x12")).Select(i => i.ControlNumber));
        }
    }
}
