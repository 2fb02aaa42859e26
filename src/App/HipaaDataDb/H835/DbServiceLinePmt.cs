using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data.H835;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.HipaaDataDb.H835
{
    /// <summary>
    /// Writes one service line and then its line-level adjustments, which need the generated line
    /// key.
    /// </summary>
    class DbServiceLinePmt
    {
        internal static int Post(ServiceLinePmt service, int claimPmtId, DbCtx ctx)
        {
            List<DbField> data = ClassRefection.GetProperties(service);
            data.Add(new DbField("ClaimPmtId", claimPmtId, System.Data.SqlDbType.Int));
            data.Add(new DbField("REFs", Util.segment2String(service.REFs), System.Data.SqlDbType.VarChar));
            data.Add(new DbField("AMTs", Util.segment2String(service.AMTs), System.Data.SqlDbType.VarChar));
            data.Add(new DbField("QTYs", Util.segment2String(service.QTYs), System.Data.SqlDbType.VarChar));
            int id = DAL.Insert("ServiceLinePmts", data, ctx);
            // Adjustments must be non-null; each entry is stored against this line only, with
            // ClaimPmtId left null.
            foreach (var adjustment in service.Adjustments)
            {
                DbPmtAdjustment.PostServiceLineAdjustment(adjustment, id, ctx);
            }
            return id;
        }
    }
}
