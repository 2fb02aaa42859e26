/*
 * Writes one claim payment and everything under it. Its names go to EntityNames, the claim itself
 * to ClaimPmts, and then its service lines and claim-level adjustments go to their own tables.
 * Children are posted only after the claim insert returns its ID, because ServiceLinePmts and
 * PmtAdjustments rows point back at it.
 */
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data.H835;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Calvirix.Hipaa.App.HipaaDataDb.H835
{
    class DbClaimPmt
    {
        /// <summary>
        /// Returns the new ClaimPmts ID. groupId must be an existing ClaimPmtGroups ID, since that
        /// column is a NOT NULL foreign key.
        /// </summary>
        internal static int Post(ClaimPmt payment, int groupId, DbCtx ctx)
        {
            List<DbField> data = ClassRefection.GetProperties(payment);
            // Names are inserted first so their IDs can fill the seven EntityNames foreign keys.
            // An absent name yields null, which leaves that column null.
            int? patientNameId = DbEntityName.Post(payment.PatientName, ctx);
            int? insuredNameId = DbEntityName.Post(payment.InsuredName, ctx);
            int? correctedPatientNameId = DbEntityName.Post(payment.CorrectedPatientOrInsuredName, ctx);
            int? providerNameId = DbEntityName.Post(payment.ProviderName, ctx);
            int? crossoverCarrierNameId = DbEntityName.Post(payment.CrossoverCarrierName, ctx);
            int? correctedPriorityPayerNameId = DbEntityName.Post(payment.CorrectedPriorityPayerName, ctx);
            int? otherSubscriberNameId = DbEntityName.Post(payment.OtherSubscriberName, ctx);

            data.Add(new DbField("ClaimPmtGroupId", groupId, System.Data.SqlDbType.Int));
            data.Add(new DbField("PatientNameId", patientNameId, System.Data.SqlDbType.Int));
            data.Add(new DbField("InsuredNameId", insuredNameId, System.Data.SqlDbType.Int));
            data.Add(new DbField("CorrectedPatientOrInsuredNameId", correctedPatientNameId, System.Data.SqlDbType.Int));
            data.Add(new DbField("ProviderNameId", providerNameId, System.Data.SqlDbType.Int));
            data.Add(new DbField("CrossoverCarrierNameId", crossoverCarrierNameId, System.Data.SqlDbType.Int));
            data.Add(new DbField("CorrectPriorityPayerNameId", correctedPriorityPayerNameId, System.Data.SqlDbType.Int));
            data.Add(new DbField("OtherSubscriberNameId", otherSubscriberNameId, System.Data.SqlDbType.Int));
            // Each segment list is flattened to text by Util.segment2String and stored in a
            // varchar(max) column.
            data.Add(new DbField("REFs", Util.segment2String(payment.REFs), System.Data.SqlDbType.VarChar));
            data.Add(new DbField("DTMs", Util.segment2String(payment.DTMs), System.Data.SqlDbType.VarChar));
            data.Add(new DbField("AMTs", Util.segment2String(payment.AMTs), System.Data.SqlDbType.VarChar));
            data.Add(new DbField("QTYs", Util.segment2String(payment.QTYs), System.Data.SqlDbType.VarChar));
            int claimPmtId = DAL.Insert("ClaimPmts", data, ctx);
            foreach (ServiceLinePmt line in payment.ServiceLinePmts)
            {
                DbServiceLinePmt.Post(line, claimPmtId, ctx);
            }
            // These are claim-level adjustments, so each row gets a ClaimPmtId and leaves
            // ServiceLinePmtId null.
            foreach (var adjustment in payment.Adjustments)
            {
                DbPmtAdjustment.PostClaimAdjustment(adjustment, claimPmtId, ctx);
            }
            return claimPmtId;
        }
    }
}
