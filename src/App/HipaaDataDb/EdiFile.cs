/*
 * Loads an X12 file into the envelope tables and the transaction set tables of one kind. Post
 * checks the licence flag and the kind of every transaction set before it opens a connection. It
 * then walks interchange, group and set, inserting each EdiIsa row before its groups and each
 * EdiGS row before its sets, so that child rows can carry the parent's ID. A single DbCtx carries
 * the connection and the current transaction, and the level decides when that transaction is
 * begun, committed or left null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
    /// <summary>
    /// Posts an X12 file: each interchange (EdiIsa), its groups (EdiGS) and their transaction
    /// sets, in one transaction per file, per interchange or per transaction set.
    /// </summary>
    public static class EdiFile
    {
        /// <summary>
        /// Refuses the file without a licence, and when a transaction set is not of the hipaa
        /// kind ("837" or "835"). A failure rolls back its unit and is thrown; at ST level the
        /// other sets stay and the failures are thrown together at the end.
        /// </summary>
        public static void Post(string file, string ConnectionString, PostTransactionLevel level, bool licensed, string hipaa)
        {
            if (!licensed)
                throw new Exception("No active " + hipaa + " subscription.  The file is not posted.");

            List<ISA> isas = EdiReader.ReadFile(file);
            foreach (CST st in isas.SelectMany(i => i.Groups).SelectMany(g => g.TransactionSets))
            {
                // With hipaa "837" a set passes only if its Standard text begins with "C837", and
                // one mismatch rejects the whole file before anything is written.
                if (!st.Standard.ToString().StartsWith("C" + hipaa))
                    throw new Exception("Transaction " + st.ControlNumber + " is not an " + hipaa + ".  The file is not posted.");
            }

            List<string> errors = new List<string>();
            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                con.Open();
                DbCtx ctx = new DbCtx(con, null);
                // Every level other than ISA and ST falls back to one transaction for the whole
                // file.
                bool perFile = level != PostTransactionLevel.ISA && level != PostTransactionLevel.ST;
                try
                {
                    if (perFile) ctx.txn = con.BeginTransaction();
                    foreach (ISA isa in isas)
                    {
                        if (level == PostTransactionLevel.ISA) ctx.txn = con.BeginTransaction();
                        // At ST level ctx.txn is null here, so the interchange and group rows are
                        // written outside the per-set transactions, and rolling back a set does
                        // not remove them.
                        int isaId = postIsa(file, isa, ctx);
                        foreach (GS gs in isa.Groups)
                        {
                            int gsId = postGs(isaId, gs, ctx);
                            foreach (CST st in gs.TransactionSets)
                            {
                                if (level != PostTransactionLevel.ST)
                                {
                                    DbTransactionSet.PostTS(st, st.Standard, gsId, ctx);
                                    continue;
                                }
                                ctx.txn = con.BeginTransaction();
                                try
                                {
                                    DbTransactionSet.PostTS(st, st.Standard, gsId, ctx);
                                    ctx.txn.Commit();
                                }
                                catch (Exception ex)
                                {
                                    // A failing set is rolled back and its message recorded, and
                                    // the loop goes on with the next set.
                                    ctx.txn.Rollback();
                                    errors.Add(ex.Message);
                                }
                                // Cleared so the outer catch never rolls back a transaction that
                                // was already committed or rolled back.
                                ctx.txn = null;
                            }
                        }
                        // Set to null after the commit for the same reason, so interchanges
                        // committed before a later failure stay in the database.
                        if (level == PostTransactionLevel.ISA) { ctx.txn.Commit(); ctx.txn = null; }
                    }
                    if (perFile) ctx.txn.Commit();
                }
                catch
                {
                    if (ctx.txn != null) ctx.txn.Rollback();
                    throw;
                }
            }
            // At ST level the sets that succeeded are already committed by the time the collected
            // messages are thrown, one per line.
            if (errors.Count > 0)
                throw new Exception(string.Join(Environment.NewLine, errors));
        }

        static int postIsa(string file, ISA isa, DbCtx ctx)
        {
            List<DbField> f = ClassRefection.GetProperties(isa);
            // The folder comes from the full path, so a relative file name is resolved against the
            // current directory.
            f.Add(new DbField("FolderName", Path.GetDirectoryName(Path.GetFullPath(file)), SqlDbType.VarChar));
            f.Add(new DbField("FileName", Path.GetFileName(file), SqlDbType.VarChar));
            f.Add(new DbField("GSCount", isa.Groups.Count, SqlDbType.Int));
            return DAL.Insert("EdiIsa", f, ctx);
        }

        static int postGs(int isaId, GS gs, DbCtx ctx)
        {
            List<DbField> f = ClassRefection.GetProperties(gs);
            f.Add(new DbField("IsaId", isaId, SqlDbType.Int, false));
            return DAL.Insert("EdiGS", f, ctx);
        }
    }
}
