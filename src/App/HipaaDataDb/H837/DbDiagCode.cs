/*
 * Stores the diagnosis codes of one claim as one DiagnosticCodes row per code, and reads them
 * back. Post keeps each code's position N and flattens its EdiDate into a qualifier plus a from/to
 * date pair. RetrieveDiagCodesByClaimID maps the rows back onto this class through DbReflection.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.Data;
using System.Data;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    public class DbDiagCode
    {
       static List<DbRefField> _DbFields;
       public int ID { get; set; }
       /// <summary>
       /// Position of the code within the claim, taken from DiagCode.N and written as SmallInt.
       /// </summary>
       public int nth { get; set; }
       public int ClaimID { get; set; }
       public string Qualifier { get; set; }
       public string Code { get; set; }
       public string DateTimeQualifier { get; set; }
       public DateTime? FromDate { get; set; }
       public DateTime? ToDate { get; set; }
       public decimal? Amount { get; set; }
       public Double? Quantity { get; set; }
       public string Version { get; set; }
       public string IndustryCode { get; set; }
       public string YesNo { get; set; }

       /// <summary>
       /// Runs Validate over the whole list, then inserts each code separately through the same
       /// ctx. An empty list writes nothing. A null list throws when the loop enumerates it.
       /// </summary>
       internal static void Post(int ClaimID, List<DiagCode> codes, DbCtx ctx)
        {
            Validate(codes);
            foreach (var code in codes)
            {
                List<DbField> Params = new List<DbField>();
                Params.Add(new DbField("ClaimID", ClaimID, SqlDbType.Int, false));
                Params.Add(new DbField("nth", code.N, SqlDbType.SmallInt, false));
                Params.Add(new DbField("Qualifier", code.Qualifier, SqlDbType.VarChar, true));
                Params.Add(new DbField("Code", code.Code, SqlDbType.VarChar, true));
                // EdiDate's Format, Date and EndDate become DateTimeQualifier, FromDate and
                // ToDate. EdiDate itself must be non-null, or this line throws.
                Params.Add(new DbField("DateTimeQualifier", code.EdiDate.Format, SqlDbType.VarChar, true));
                Params.Add(new DbField("FromDate", code.EdiDate.Date, SqlDbType.DateTime, true));
                Params.Add(new DbField("ToDate", code.EdiDate.EndDate, SqlDbType.DateTime, true));
                Params.Add(new DbField("Amount", code.Amount, SqlDbType.Money, true));
                Params.Add(new DbField("Quantity", code.Quantity, SqlDbType.Decimal, true));
                Params.Add(new DbField("Version", code.VersionID, SqlDbType.VarChar, true));
                Params.Add(new DbField("IndustryCode", code.IndustryCode, SqlDbType.VarChar, true));
                Params.Add(new DbField("YesNo", code.YesNo, SqlDbType.VarChar, true));
                
                DAL.Insert("DiagnosticCodes", Params, ctx);
            }
        }

        private static void Validate(List<DiagCode> codes)
        {
        }

        /// <summary>
        /// Returns every diagnosis code row for one claim and shares _DbFields with DbReflection.
        /// </summary>
        public static List<DbDiagCode> RetrieveDiagCodesByClaimID(string ConnectionString, int ClaimID)
        {
            string SQLText = "Select * From DiagnosticCodes where ClaimID=" + ClaimID.ToString();
            return DbReflection.RetrieveMany<DbDiagCode>(ConnectionString, SQLText, ref _DbFields);
        }
    }
}
