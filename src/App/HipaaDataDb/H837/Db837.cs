/*
 * Writes one 837 transaction set: first the Edi837 row under its functional group, then the
 * billing providers beneath it, all through the caller's DbCtx.
 */
using System.Collections.Generic;
using System.Data;
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    static class Db837
    {
        /// <summary>
        /// Posts the Edi837 row from ST, SE and BHT, with the submitter and receiver posted first as
        /// Providers rows, then each billing provider. Returns the Edi837 ID.
        /// </summary>
        internal static int Post(C837 c837, int GSId, DbCtx ctx)
        {
            // Posted before the Edi837 row because the IDs they return fill its SubmitterID and
            // ReceiverID columns.
            int? submitterId = DbProvider.Post(c837.Submitter, ctx);
            int? receiverId = DbProvider.Post(c837.Receiver, ctx);

            List<DbField> f = new List<DbField>();
            // GSId links this row to its EdiGS functional group row.
            f.Add(new DbField("GSId", GSId, SqlDbType.Int, false));
            f.Add(new DbField("TSIdCode", c837.TSIdCode, SqlDbType.Char, false));
            f.Add(new DbField("TSControlNo", c837.TSControlNo, SqlDbType.VarChar, false));
            f.Add(new DbField("TSConventionReference", c837.TSConventionReference, SqlDbType.Char, false));
            f.Add(new DbField("TSSegmentCount", c837.TSSegmentCount, SqlDbType.Int, false));
            f.Add(new DbField("StructureCode", c837.StructureCode, SqlDbType.Char, false));
            f.Add(new DbField("PurposeCode", c837.PurposeCode, SqlDbType.Char, false));
            f.Add(new DbField("BatchReferenceNo", c837.BatchReferenceNo, SqlDbType.Char, false));
            f.Add(new DbField("BatchDateTime", c837.BatchDateTime, SqlDbType.DateTime, true));
            f.Add(new DbField("TypeCode", c837.TypeCode, SqlDbType.Char, false));
            f.Add(new DbField("SubmitterID", submitterId, SqlDbType.Int, false));
            f.Add(new DbField("ReceiverID", receiverId, SqlDbType.Int, false));
            int edi837Id = DAL.Insert("Edi837", f, ctx);

            // Billing providers come last because each needs edi837Id, the ID the insert just
            // returned, as its parent.
            foreach (BillingProvider bp in c837.BillingProviders)
                DbBillingProvider.Post(edi837Id, bp, ctx);
            return edi837Id;
        }
    }
}
