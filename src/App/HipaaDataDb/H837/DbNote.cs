/*
 * Inserts a single coded note under a parent row. The caller names both the target table and the
 * parent-key column, so any note table with RefCode and Description columns can share this method.
 */
using System.Collections.Generic;
using System.Data;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    class DbNote
    {
        #region properties
        public int ID { get; set; }
        public int ClaimID { get; set; }
        public string RefCode { get; set; }
        public string Description { get; set; }
        #endregion properties

        #region methods
        /// <summary>
        /// A null note inserts nothing and returns 0 instead of a row ID. The note's Qualifier is
        /// stored as RefCode and its Code as Description.
        /// </summary>
        internal static int Post(string table, string ParentIdField, int ParentID, QuoteCode note, DbCtx ctx)
        {
            if (note == null) return 0;
            List<DbField> dbFields = new List<DbField>();
            dbFields.Add(new DbField(ParentIdField, ParentID, SqlDbType.Int, false));
            dbFields.Add(new DbField("RefCode", note.Qualifier, SqlDbType.Char, false));
            dbFields.Add(new DbField("Description", note.Code, SqlDbType.VarChar, true));
            return DAL.Insert(table, dbFields, ctx);
        }
        #endregion methods
    }
}
