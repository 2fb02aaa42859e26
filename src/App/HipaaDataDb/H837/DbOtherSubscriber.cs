/*
 * Stores the other-payer subscriber entries of a claim and reads them back. Post chooses a
 * professional or institutional path from the claim's runtime type. For each subscriber, both
 * paths do the same steps in order. They first post the person, payer, MIA (institutional only)
 * and other-payer providers to obtain their IDs. They then append those IDs to the
 * property-derived column list, insert one OtherSubscribers row, and finally post the subscriber's
 * adjustments under that row's ID. RetrieveOtherSubscribersByID maps stored rows back onto this
 * class by reflection.
 */
using System.Collections.Generic;
using System.Data;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    /// <summary>
    /// Simiarlar to DbSubscriber for primary
    /// </summary>
    public class DbOtherSubscriber
    {
        #region private fields
        /// <summary>
        /// Starts null and is passed by ref to DbReflection on each retrieve. Whatever list the
        /// helper stores here is therefore shared by all later retrieves of this class.
        /// </summary>
        private static List<DbRefField> _DbFields = null;
        #endregion private fields
        
        #region properties
        public int ID { get; set; }
        public int ClaimID { get; set; }
        public int? PayerID { get; set; }
        public int? PersonID { get; set; }
        public string PayerSequenceNo { get; set; }
        public string RelationshipCode { get; set; }
        public string GroupPolicyNumber { get; set; }
        public string InsuredGroupName { get; set; } //payerName in primary
        public string InsuranceType { get; set; }
        public string ClaimFilingCode { get; set; }
        public string PriorAuthorizationNo { get; set; }
        public string PayerControlNo { get; set; }
        public decimal? PayerPaidAmount { get; set; }
        public decimal? NonCoveredAmount { get; set; }
        public decimal? RemainingPatientLiability { get; set; }
        public string BenefitAssignCertificateIndicator { get; set; }
        public string PatientSignatureSourceCode { get; set; }
        public string ROICode { get; set; }
        public int? MiaID { get; set; }
        // MOA is not used
        public decimal? OAReimbursementRate { get; set; }
        public decimal? OAHCPCSPayableAmount { get; set; }
        public string OAPaymentRemarkCodes { get; set; }
        public decimal? OAEndStageRenalPayment { get; set; }
        public decimal? OANonPayableProfessionalAmount { get; set; }
        public int? AttendingProviderID { get; set; }
        public int? OperatingProviderID { get; set; }
        public int? OtherOperatingProviderID { get; set; }
        public int? ServiceFacilityID { get; set; }
        public int? RenderingProviderID { get; set; }
        public int? ReferringProviderID { get; set; }
        public int? ReferringPrimaryCareProviderID { get; set; }
        public int? SupervisingProviderID { get; set; }
        public int? BillingProviderID { get; set; }
        #endregion properties

        #region methods
        /// <summary>
        /// A null claim posts nothing. A claim that is neither ClaimP nor ClaimI also posts
        /// nothing, because only those two type checks lead to an insert.
        /// </summary>
        internal static void Post(int ClaimID, Claim claim, DbCtx ctx)
        {
            if (claim == null) return;

            List<OtherSubscriber> OtherSubs = claim.OtherSubscribers;
            // The claim's OtherSubscribers list must be non-null once a branch runs, since the
            // helpers iterate it directly.
            if (claim is ClaimP) OtherSubsP(ClaimID, OtherSubs, ctx);
            if (claim is ClaimI) OtherSubsI(ClaimID, OtherSubs, ctx);
        }

        /// <summary>
        /// Professional path. This path writes the referring, primary-care referring, rendering,
        /// service-facility, supervising and billing provider columns. It never sends the attending
        /// or operating columns, and it sends MiaID as null.
        /// </summary>
        private static void OtherSubsP(int ClaimID, List<OtherSubscriber> OtherSubs, DbCtx ctx)
        {
            foreach (OtherSubscriber os in OtherSubs)
            {
                // The person and payer are inserted before the subscriber row, so that their IDs
                // can be stored in it. PersonID is a plain int and is always written, while
                // PayerID may be null.
                int PersonID = DbPerson.Post(os.OtherSubscriberPerson, ctx);
                int? PayerID = DbPayer.Post(os.OtherPayer, ctx);
                List<DbField> dbFields = ClassRefection.GetProperties(os);
                dbFields.Add(new DbField("ClaimID", ClaimID, SqlDbType.Int, false));
                // does not handle primary MIA
                dbFields.Add(new DbField("MiaID", null, SqlDbType.Int, true));
                dbFields.Add(new DbField("PersonID", PersonID, SqlDbType.Int, false));
                dbFields.Add(new DbField("PayerID", PayerID, SqlDbType.Int, true));  // is not Required in IG

                // Each provider is posted first, and its resulting ID, which may be null, becomes
                // a foreign-key column on the subscriber row.
                int? ReferringProviderID = DbProvider.Post(os.OtherPayerReferringProvider, ctx);
                int? ReferringPrimaryCareProviderID = DbProvider.Post(os.OtherPayerReferringPrimaryCareProvider, ctx);
                int? RenderingProviderID = DbProvider.Post(os.OtherPayerRenderingProvider, ctx);
                int? ServiceFacilityID = DbProvider.Post(os.OtherPayerServiceFacility, ctx);
                int? SupervisingProviderID = DbProvider.Post(os.OtherPayerSupervisingProvider, ctx);
                int? BillingProviderID = DbProvider.Post(os.OtherPayerBillingProvider, ctx);

                dbFields.Add(new DbField("ReferringProviderID", ReferringProviderID, SqlDbType.Int, true));
                dbFields.Add(new DbField("ReferringPrimaryCareProviderID", ReferringPrimaryCareProviderID, SqlDbType.Int, true));
                dbFields.Add(new DbField("RenderingProviderID", RenderingProviderID, SqlDbType.Int, true));
                dbFields.Add(new DbField("ServiceFacilityID", ServiceFacilityID, SqlDbType.Int, true));
                dbFields.Add(new DbField("SupervisingProviderID", SupervisingProviderID, SqlDbType.Int, true));
                dbFields.Add(new DbField("BillingProviderID", BillingProviderID, SqlDbType.Int, true));

                // The subscriber row must exist before its adjustments, because they are keyed by
                // ParentTableID together with the OtherSubscriber parent-table value.
                int ParentTableID = DAL.Insert("OtherSubscribers", dbFields, ctx);
                DbPmtAdjustment.Post(DbAdjustmentParentTable.OtherSubscriber, ParentTableID, os.Adjustments, ctx);
            }

        }
        /// <summary>
        /// Institutional path. The steps are the same as the professional path, with two
        /// differences. The MIA segment is posted for a real MiaID, and the provider set is
        /// attending, operating, other operating, service facility, rendering, referring and
        /// billing. This path does not send the supervising or primary-care referring columns.
        /// </summary>
        private static void OtherSubsI(int ClaimID, List<OtherSubscriber> OtherSubs, DbCtx ctx)
        {
            foreach (OtherSubscriber os in OtherSubs)
            {
                int PersonID = DbPerson.Post(os.OtherSubscriberPerson, ctx);
                int? PayerID = DbPayer.Post(os.OtherPayer, ctx);
                List<DbField> dbFields = ClassRefection.GetProperties(os);
                dbFields.Add(new DbField("ClaimID", ClaimID, SqlDbType.Int, false));
                int? MiaID = DbEdiSegment.Post(os.MIA, ctx);
                // DbEdiSegment.Post returns null when the optional MIA segment is absent.
                dbFields.Add(new DbField("MiaID", MiaID, SqlDbType.Int, true));
                dbFields.Add(new DbField("PersonID", PersonID, SqlDbType.Int, false));
                dbFields.Add(new DbField("PayerID", PayerID, SqlDbType.Int, true));  // is not Required

                int? AttendingProviderID = DbProvider.Post(os.OtherPayerAttendingProvider, ctx);
                int? OperatingProviderID = DbProvider.Post(os.OtherPayerOperatingProvider, ctx);
                int? OtherOperatingProviderID = DbProvider.Post(os.OtherPayerOtherOperatingProvider, ctx);
                int? ServiceFacilityID = DbProvider.Post(os.OtherPayerServiceFacility, ctx);
                int? RenderingProviderID = DbProvider.Post(os.OtherPayerRenderingProvider, ctx);
                int? ReferringProviderID = DbProvider.Post(os.OtherPayerReferringProvider, ctx);
                int? BillingProviderID = DbProvider.Post(os.OtherPayerBillingProvider, ctx);

                dbFields.Add(new DbField("AttendingProviderID", AttendingProviderID, SqlDbType.Int, true));
                dbFields.Add(new DbField("OperatingProviderID", OperatingProviderID, SqlDbType.Int, true));
                dbFields.Add(new DbField("OtherOperatingProviderID", OtherOperatingProviderID, SqlDbType.Int, true));
                dbFields.Add(new DbField("ServiceFacilityID", ServiceFacilityID, SqlDbType.Int, true));
                dbFields.Add(new DbField("RenderingProviderID", RenderingProviderID, SqlDbType.Int, true));
                dbFields.Add(new DbField("ReferringProviderID", ReferringProviderID, SqlDbType.Int, true));
                dbFields.Add(new DbField("BillingProviderID", BillingProviderID, SqlDbType.Int, true));

                int ParentTableID = DAL.Insert("OtherSubscribers", dbFields, ctx);
                DbPmtAdjustment.Post(DbAdjustmentParentTable.OtherSubscriber, ParentTableID, os.Adjustments, ctx);
            }
        }
        /// <summary>
        /// Joins the elements with tabs, building a leading tab and then removing it. For example,
        /// ["A","B"] builds "\tA\tB" and returns "A\tB", while [""] builds "\t" and returns "". A
        /// null or empty list leaves sMia null, so the method returns null.
        /// </summary>
        private static string MIAstring(List<string> mia)
        {
            string sMia = null;
            if (mia != null)
            {
                foreach (string miaElement in mia)
                {
                    sMia += "\t" + miaElement;
                }
                if (sMia != null && sMia.Length > 0)
                {
                    if (sMia.Substring(0, 1) == "\t")
                        sMia = sMia.Substring(1, sMia.Length - 1);
                }
            }// end of if mia != null
            return sMia;
        }
        /// <summary>
        /// Returns every OtherSubscribers row for the claim, mapped onto this class by
        /// DbReflection.
        /// </summary>
        public static List<DbOtherSubscriber> RetrieveOtherSubscribersByID(string ConnectionString, int ClaimID)
        {
            string s = "Select * From OtherSubscribers where ClaimID=" + ClaimID.ToString();
            return DbReflection.RetrieveMany<DbOtherSubscriber>(ConnectionString, s, ref _DbFields);
        }
        #endregion methods
    }
}
