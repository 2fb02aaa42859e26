/*
 * Inserts one ClaimPmtGroups row under an Edi835 ID, then posts each of the group's claim payments
 * under the new group ID, and returns that ID.
 */
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data.H835;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.HipaaDataDb.H835
{
    class DbClaimPmtGroup
    {
        internal static int Post(ClaimPmtGroup group, int c835Id, DbCtx ctx)
        {
            List<DbField> fields = ClassRefection.GetProperties(group);
            fields.Add(new DbField("Edi835Id", c835Id, System.Data.SqlDbType.Int));
            // LineNumber is added by hand on top of the reflected properties.
            fields.Add(new DbField("LineNumber", group.LineNumber, System.Data.SqlDbType.Int, true));
            int ClaimPmtGroupId = DAL.Insert("ClaimPmtGroups", fields, ctx);
            foreach (ClaimPmt payment in group.ClaimPmts)
            {
                DbClaimPmt.Post(payment, ClaimPmtGroupId, ctx);
            }
            return ClaimPmtGroupId;
        }
    }
}
