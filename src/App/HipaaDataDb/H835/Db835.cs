/*
 * Saves one parsed 835 transaction and its children. The payer and payee are posted first so that
 * their IDs can go on the Edi835 row. That row's columns come from the object's reflected
 * properties, plus the group link, the segment count and the two party IDs. Claim payment groups
 * and provider-level adjustments are then posted with the new row's ID as their parent. Every call
 * shares the same DbCtx.
 */
using System.Collections.Generic;
using Calvirix.Hipaa.Data.H835;
using System.Reflection;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.Qualifier;
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.App.HipaaDataDb.H835;
using System.Data;
using Calvirix.Hipaa.App.HipaaDataDb;
using System.Data.SqlClient;

namespace Calvirix.Hipaa.App.HipaaDataDb.H835
{
    static class Db835
    {
        /// <summary>
        /// Returned 835 ID. (0 if error)
        /// </summary>
        /// <param name="c835"></param>
        /// <param name="GSId"></param>
        /// <returns></returns>
        internal static int Post(C835 c835, int GSId, DbCtx ctx)
        {

            // Validate
            Validate(c835);

            int? payerId = DbPayer.Post(c835.Payer, ctx);
            int? payeeId = DbPayee.Post(c835.Payee, ctx);

            List<DbField> flds = ClassRefection.GetProperties<C835>(c835);

            flds.Add(new DbField("GSId", GSId, SqlDbType.Int, false));
            flds.Add(new DbField("TSSegmentCount", c835.TSSegmentCount, SqlDbType.Int, false));

            flds.Add(new DbField("PayerId", payerId, SqlDbType.Int, false));
            flds.Add(new DbField("PayeeId", payeeId, SqlDbType.Int, false));

            // ST is the new Edi835 ID, and the child posts below need it as their parent key, so
            // they must run after this insert.
            int ST = DAL.Insert("Edi835", flds, ctx);

            // post child
            foreach (var p in c835.ClaimPmtGroups)
                DbClaimPmtGroup.Post(p, ST, ctx);

            foreach (var p in c835.ProviderLevelAdjustments)
                DbProviderAdjustment.Post(p, ST, ctx);

            return ST;
        }

        /// <summary>
        /// Do the validation before posting the file.
        /// </summary>
        /// <param name="c835"></param>
        private static void Validate(C835 c835)
        { }

    }
}
