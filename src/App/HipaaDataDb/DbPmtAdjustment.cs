/*
 * Writes each payment adjustment in a list as its own LineAdjustments row, linked to an
 * adjudication ID.
 */
namespace Calvirix.Hipaa.App.HipaaDataDb {
  using System.Collections.Generic;

  using Calvirix.Hipaa.Data;
  using Calvirix.Hipaa.App.DbDAL;

  class DbPmtAdjustment {
    internal static void Postxxx(int AdjudicationID, List<PmtAdjustment> adjustments, DbCtx ctx) {
      // Each item gets its own DAL.Insert in the caller's DbCtx; an empty list inserts nothing,
      // and a null list throws at the foreach.
      foreach (var a in adjustments) {
        List<DbField> f = new List<DbField>();
        f.Add(new DbField("AdjudicationID", AdjudicationID, System.Data.SqlDbType.Int, allowNulls: false));
        f.Add(new DbField("Group", a.GroupCode, System.Data.SqlDbType.VarChar, allowNulls: true));
        f.Add(new DbField("Reason", a.ReasonCode, System.Data.SqlDbType.VarChar, allowNulls: true));
        f.Add(new DbField("Amount", a.Amount, System.Data.SqlDbType.VarChar, allowNulls: true));

        DAL.Insert("LineAdjustments", f, ctx);
      }
    }
  }
}
