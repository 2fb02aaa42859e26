/*
 * Validates and inserts one service line payment under a claim, then inserts that line's
 * adjustments under the new line ID. Each procedure code is flattened into seven prefixed columns
 * (AdjudicatedPC_ and OriginalPC_). Segment lists are flattened to text and stored alongside the
 * properties ClassRefection reads from the object. Validate holds the procedure-code fields to the
 * ServiceLinePmts column widths, so a bad length surfaces as an exception here rather than as a
 * database error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.Segment;
using Calvirix.Hipaa.App.DbDAL;


namespace Calvirix.Hipaa.App.HipaaDataDb.H835
{
    class DbServiceLinePmt
    {
        /// <summary>
        /// Both procedure codes are checked before anything is written, so a bad code throws
        /// without inserting the service line row or any of its adjustments. Returns the new
        /// line's id.
        /// </summary>
        internal static int Post(ServiceLinePmt slPayment, int ClaimPaymentId, DbCtx ctx)
        {
            // Both codes must be non-null, because Validate and the field list below read their
            // members directly and would throw a NullReferenceException.
            Validate(slPayment.AdjudicatedPC);
            Validate(slPayment.OriginalPC);

            //Build Service Line Payemnt record
            List<DbField> fields = ClassRefection.GetProperties<ServiceLinePmt>(slPayment);
            //required fields
            fields.Add(new DbField("ClaimPmtId", ClaimPaymentId, SqlDbType.Int, false));
            //procedure codes
            fields.Add(new DbField("AdjudicatedPC_Qualifier", slPayment.AdjudicatedPC.Qualifier, SqlDbType.VarChar, true));
            fields.Add(new DbField("AdjudicatedPC_Code", slPayment.AdjudicatedPC.Code, SqlDbType.VarChar, true));
            fields.Add(new DbField("AdjudicatedPC_Modifier1", slPayment.AdjudicatedPC.Modifier1, SqlDbType.VarChar, true));
            fields.Add(new DbField("AdjudicatedPC_Modifier2", slPayment.AdjudicatedPC.Modifier2, SqlDbType.VarChar, true));
            fields.Add(new DbField("AdjudicatedPC_Modifier3", slPayment.AdjudicatedPC.Modifier3, SqlDbType.VarChar, true));
            fields.Add(new DbField("AdjudicatedPC_Modifier4", slPayment.AdjudicatedPC.Modifier4, SqlDbType.VarChar, true));
            fields.Add(new DbField("AdjudicatedPC_Description", slPayment.AdjudicatedPC.Description, SqlDbType.VarChar, true));
            fields.Add(new DbField("OriginalPC_Qualifier", slPayment.OriginalPC.Qualifier, SqlDbType.VarChar, true));
            fields.Add(new DbField("OriginalPC_Code", slPayment.OriginalPC.Code, SqlDbType.VarChar, true));
            fields.Add(new DbField("OriginalPC_Modifier1", slPayment.OriginalPC.Modifier1, SqlDbType.VarChar, true));
            fields.Add(new DbField("OriginalPC_Modifier2", slPayment.OriginalPC.Modifier2, SqlDbType.VarChar, true));
            fields.Add(new DbField("OriginalPC_Modifier3", slPayment.OriginalPC.Modifier3, SqlDbType.VarChar, true));
            fields.Add(new DbField("OriginalPC_Modifier4", slPayment.OriginalPC.Modifier4, SqlDbType.VarChar, true));
            fields.Add(new DbField("OriginalPC_Description", slPayment.OriginalPC.Description, SqlDbType.VarChar, true));
            // RemarkCodes is converted with ToString without a null check, so it must be set.
            fields.Add(new DbField("RemarkCodes", slPayment.RemarkCodes.ToString(), SqlDbType.VarChar, true));
            fields.Add(new DbField("REFs", Util.segment2String(slPayment.REFs), SqlDbType.VarChar, true));
            fields.Add(new DbField("AMTs", Util.segment2String(slPayment.AMTs), SqlDbType.VarChar, true));
            fields.Add(new DbField("QTYs", Util.segment2String(slPayment.QTYs), SqlDbType.VarChar, true));

            // The line row must exist before its adjustments, which reference it through the
            // ServiceLinePmtId foreign key.
            int serviceLinePaymentId = DAL.Insert("ServiceLinePmts", fields, ctx);

            //Adjustments
            foreach (PmtAdjustment serviceLineAdjustment in slPayment.Adjustments)
            {
                DbPmtAdjustment.PostServiceLineAdjustment(serviceLineAdjustment, serviceLinePaymentId, ctx);
            }
            return serviceLinePaymentId;
        }


        /// <summary>
        /// Throws on the first field that breaks a rule, checked in this order. Null or empty
        /// optional fields pass.
        /// </summary>
        static void Validate(ProcedureCode pcCode)
        {
            // The qualifier is checked only when a code is present, and must then be exactly two
            // characters. For example, code "ABC" with qualifier "H" throws, while an empty code
            // skips this check.
            if (!string.IsNullOrEmpty(pcCode.Code) && !validString(pcCode.Qualifier, 2))
                throw new Exception("Invalid Diagnostic code qualifier: " + pcCode.Qualifier);

            // 48 is the width of the _Code columns.
            if (!string.IsNullOrEmpty(pcCode.Code) && pcCode.Code.Length > 48)
                throw new Exception("Invalid Diagnostic code: " + pcCode.Code);

            // Modifiers are optional, but a present one must be exactly two characters. For
            // example, "5" or "123" throws, while null or "" passes.
            if (!validString(pcCode.Modifier1, 2))
                throw new Exception("Invalid Diagnostic code modifier: " + pcCode.Modifier1);

            if (!validString(pcCode.Modifier2, 2))
                throw new Exception("Invalid Diagnostic code modifier: " + pcCode.Modifier2);

            if (!validString(pcCode.Modifier3, 2))
                throw new Exception("Invalid Diagnostic code modifier: " + pcCode.Modifier3);

            if (!validString(pcCode.Modifier4, 2))
                throw new Exception("Invalid Diagnostic code modifier: " + pcCode.Modifier4);

            // 80 matches the varchar(80) description column, and a null description passes.
            if (pcCode.Description != null && pcCode.Description.Length > 80)
                throw new Exception("Invalid Diagnositic code description: " + pcCode.Description);
        }




        /// <summary>
        /// Returns true for a null or empty string or an exact length match. Any shorter or longer
        /// string returns false, so this is an exact-width check, not a maximum.
        /// </summary>
        private static bool validString(string s, int length)
        {
            if (string.IsNullOrEmpty(s))
                return true;

            if (s.Length == length)
                return true;

            return false;
        }
    }
}
