/*
 * Inserts one PmtAdjustments row tied to either a claim payment or a service line. Each of the two
 * public entry points passes its own parent ID and null for the other.
 */
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Calvirix.Hipaa.App.HipaaDataDb.H835
{
    class DbPmtAdjustment
    {
        internal static void PostClaimAdjustment(PmtAdjustment adjustment, int ClaimPaymentId, DbCtx ctx)
        {
            PostAdjustment(adjustment, ClaimPaymentId, null, ctx);
        }

        internal static void PostServiceLineAdjustment(PmtAdjustment adjustment, int ServiceLineId, DbCtx ctx)
        {
            PostAdjustment(adjustment, null, ServiceLineId, ctx);
        }

        /// <summary>
        /// A null adjustment is skipped without error. Both parent columns are nullable, so the one
        /// that is non-null identifies which record owns the row.
        /// </summary>
        private static void PostAdjustment(PmtAdjustment adjustment, int? ClaimPaymentId, int? ServiceLineId, DbCtx ctx)
        {
            if (adjustment != null)
            {
                List<DbField> data = ClassRefection.GetProperties(adjustment);
                data.Add(new DbField("ClaimPmtId", ClaimPaymentId, System.Data.SqlDbType.Int, true));
                data.Add(new DbField("ServiceLinePmtId", ServiceLineId, System.Data.SqlDbType.Int, true));
                DAL.Insert("PmtAdjustments", data, ctx);
            }
        }
    }
}
