/*
 * Writes the adjudication records of one service line to the database. For each record it builds a
 * column list, inserts a row into ServiceLineAdjudications, and passes the new row's ID to
 * DbPmtAdjustment.Post so that the record's line adjustments are stored under that row. The
 * properties share their names with those columns, but Post reads the LineAdjudication objects
 * directly and does not use them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    class DbLineAdjudication
    {
        #region properties
        public string OtherPayerID { get; set; }
        public decimal? PaidAmount { get; set; }
        public string ProcedureCodeQualifier { get; set; }
        public string ProcedureCode { get; set; }
        public string ProcedureCodeModifiers { get; set; }
        public string ProcedureCodeDescription { get; set; }
        public string NUBC { get; set; }
        public double? Quantity { get; set; }
        public int? BundledLineNo { get; set; }
        public DateTime? AdjudicationPaymentDate { get; set; }
        public decimal? RemainingPatientAmount { get; set; }
        #endregion properties

        #region methods
        /// <summary>
        /// ServiceLineID must already exist, since it is written into every row. Both adjudications
        /// and each item's ProcedureCode must be non-null, because the loop and the four
        /// procedure-code columns dereference them without checks. An empty list inserts nothing.
        /// </summary>
        internal static void Post(int ServiceLineID, List<LineAdjudication> adjudications, DbCtx ctx)
        {
            foreach (LineAdjudication a in adjudications)
            {
                List<DbField> dbFields = new List<DbField>();
                dbFields.Add(new DbField("ServiceLineID", ServiceLineID, SqlDbType.Int, false));
                dbFields.Add(new DbField("OtherPayerID", a.OtherPayerID, SqlDbType.VarChar, true));
                dbFields.Add(new DbField("PaidAmount", a.PaidAmount, SqlDbType.Money, true));
                dbFields.Add(new DbField("ProcedureCodeQualifier", a.ProcedureCode.Qualifier, SqlDbType.Char, true));
                dbFields.Add(new DbField("ProcedureCode", a.ProcedureCode.Code, SqlDbType.VarChar, true));
                dbFields.Add(new DbField("ProcedureCodeModifiers", a.ProcedureCode.Modifiers2String(), SqlDbType.VarChar, true));
                dbFields.Add(new DbField("ProcedureCodeDescription", a.ProcedureCode.Description, SqlDbType.VarChar, true));
                dbFields.Add(new DbField("NUBC", a.NUBC, SqlDbType.VarChar, true));
                dbFields.Add(new DbField("Quantity", a.Quantity, SqlDbType.Decimal, true));
                dbFields.Add(new DbField("BundledLineNo", a.BundledLineNo, SqlDbType.Int, true));
                dbFields.Add(new DbField("AdjudicationPaymentDate", a.AdjudicationPaymentDate, SqlDbType.DateTime, true));
                dbFields.Add(new DbField("RemainingPatientAmount", a.RemainingPatientAmount, SqlDbType.Money, true));

                // The returned identity becomes the parent key for the adjustments. The
                // adjustments can only be posted after this insert.
                int ParentTableID = DAL.Insert("ServiceLineAdjudications", dbFields, ctx);
                DbPmtAdjustment.Post(DbAdjustmentParentTable.ServiceLineAdjudication, ParentTableID, a.LineAdjustments, ctx);
            }
        }
        #endregion methods
    }
}
