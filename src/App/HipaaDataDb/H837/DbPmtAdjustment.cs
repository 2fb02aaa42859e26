using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    /// <summary>
    /// In both Professional and Institutional claims, 
    /// each Subscriber Level has 
    /// Adjustment Group Code and Adjustment Reason Code and Amount 
    /// Patient responsibility has an identical structure.
    /// Since they appear multiple times at same level, 
    /// a repeating table with parent ID is used.
    /// </summary>
    public class DbPmtAdjustment
    {
        #region properties
        public int ID { get; set; }
        public int ParentTable { get; set; }
        public int ParentTableID { get; set; }
        public string GroupCode { get; set; }
        public string ReasonCode { get; set; }
        public decimal? Amount { get; set; }
        public double? Quantity { get; set; }
        #endregion properties

        #region static signatures
        /// <summary>
        /// One row per adjustment. ParentTable stores the enum's integer value and, together with
        /// ParentTableID, identifies the owning row in whichever table it belongs to. A null list
        /// or null items are skipped.
        /// </summary>
        public static void Post(DbAdjustmentParentTable ParentTable, int ParentTableID, List<Data.PmtAdjustment> adjustments, DbCtx ctx)
        {
            if (adjustments == null) return;

            foreach (Data.PmtAdjustment adjustment in adjustments)
            {
                if (adjustment == null) continue;
                validate(adjustment);
                List<DbField> f = ClassRefection.GetProperties<Data.PmtAdjustment>(adjustment);
                f.Add(new DbField("ParentTable", Convert.ToInt32(ParentTable), SqlDbType.Int, true));
                f.Add(new DbField("ParentTableID", ParentTableID, SqlDbType.Int, true));
                DAL.Insert("PmtAdjustments", f, ctx);
            }
        }
        /// <summary>
        /// Throws unless GroupCode has length 1–2 and ReasonCode has length 1–5; both are required.
        /// </summary>
        private static void validate(Data.PmtAdjustment adjustment)
        {
            DbCheck.LengthRange(adjustment.GroupCode, 1, 2, "Payment adjustment Group Code", false);
            DbCheck.LengthRange(adjustment.ReasonCode, 1, 5, "Payment adjustment Reason Code", false);
        }
        #endregion signatures
    }
}
