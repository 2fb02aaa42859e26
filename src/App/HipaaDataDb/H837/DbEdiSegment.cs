/*
 * Stores raw EDI segments as text rows holding the segment ID, the data elements joined with tabs,
 * and the component delimiter. One group of overloads writes to the EdiSegments table and returns
 * the new ID. The other writes to a table and parent-key column named by the caller, as DbClaim
 * does with ClaimSegments and ClaimID. GenericSegment overloads unwrap to the list-of-strings
 * versions, and null or empty input writes nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data;


namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    class DbEdiSegment
    {
        public int ID { get; set; }
        public int SegmentID { get; set; }
        public string DEs { get; set; }
        public string CompDelimiter { get; set; }

        /// <summary>
        /// Returns null for a null segment. Otherwise it returns the new EdiSegments ID.
        /// </summary>
        internal static int? Post(GenericSegment segment, DbCtx ctx)
        {
            if (segment == null)
            {
                return null;
            }
            return Post(segment.DataElement, segment.ComponentDeDelimiter, ctx);
        }
        internal static int? Post(List<string> values, char? delimiter, DbCtx ctx)
        {
            if (values == null || values.Count == 0)
            {
                return null;
            }
            List<DbField> Params = new List<DbField>();
            // SegmentID comes from the first element, or "???" when that element is missing or is
            // not 1 to 3 characters long.
            Params.Add(new DbField("SegmentID", segmentID(values), SqlDbType.Char, false));
            Params.Add(new DbField("DEs", segment2String(values), SqlDbType.VarChar, true));
            Params.Add(new DbField("CompDelimiter", delimiter, SqlDbType.Char, true)); 

            return DAL.Insert("EdiSegments", Params, ctx);
        }

        internal static void Post(string table, string ParentIdField, int ParentID, GenericSegment segment, DbCtx ctx)
        {
            if (segment == null)
            {
                return;
            }
            Post(table, ParentIdField, ParentID, segment.DataElement, segment.ComponentDeDelimiter, ctx);
        }
        /// <summary>
        /// Posts each segment one at a time. The single-segment overload skips null entries, so one
        /// null entry does not stop the rest.
        /// </summary>
        internal static void Post(string table, string ParentIdField, int ParentID, List<GenericSegment> segments, DbCtx ctx)
        {
            if (segments == null || segments.Count == 0)
            {
                return;
            }
            foreach (GenericSegment segment in segments)
            {
                Post(table, ParentIdField, ParentID, segment, ctx);
            }
        }
        /// <summary>
        /// The caller's table and parent column receive ParentID. Returns the inserted ID, or null
        /// with no write when the list is null or empty.
        /// </summary>
        internal static int? Post(string table, string ParentIdField, int ParentID, List<string> values, char? delimiter, DbCtx ctx)
        {
            if (values == null || values.Count == 0)
            {
                return null;
            }
            List<DbField> Params = new List<DbField>();
            Params.Add(new DbField(ParentIdField, ParentID, SqlDbType.Int, false));
            Params.Add(new DbField("SegmentID", segmentID(values), SqlDbType.Char, false));
            Params.Add(new DbField("DEs", segment2String(values), SqlDbType.VarChar, true));
            Params.Add(new DbField("CompDelimiter", delimiter, SqlDbType.Char, true)); 
            
            return DAL.Insert(table, Params, ctx);
        }

        /// <summary>
        /// Uses values[0] only when it is 1 to 3 characters. For example, "CLM" gives "CLM", while
        /// "ABCD" or "" gives "???".
        /// </summary>
        private static string segmentID(List<string> values)
        {
            string ret = "???";
            if (values != null && values.Count > 0)
            {
                string sID = values[0];
                if (!string.IsNullOrEmpty(sID))
                {
                    int len = sID.Length;
                    if (len > 0 && len < 4) // <=3
                    {
                        ret = sID;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Prefixes each element with a tab and then strips the leading one. For example,
        /// ["CLM","A1","100"] becomes "CLM\tA1\t100". The segment ID stays as the first field, a
        /// null element becomes an empty field, and an empty list returns null.
        /// </summary>
        private static string segment2String(List<string> mia)
        {
            string LimeryBank = null;
            if (mia != null)
            {
                foreach (string dis in mia)
                {
                    LimeryBank += "\t" + dis;
                }
                // Only the first character is checked, which removes exactly the tab added before
                // the first element.
                if (LimeryBank != null && LimeryBank.Length > 0)
                {
                    if (LimeryBank.Substring(0, 1) == "\t")
                    {
                        LimeryBank = LimeryBank.Substring(1, LimeryBank.Length - 1);
                    }
                }
            }
            return LimeryBank;
        }

        public DbEdiSegment() { }
    }
}
