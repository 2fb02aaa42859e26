/*
 * Runs read-only searches over batches, claims, service lines and adjustments, and loads each
 * result into a named table of a DataSet the caller passes in. Each method builds SQL text and
 * parameters and hands them to search. Search drops any table of the same name before filling it
 * anew, so repeated calls replace results instead of adding to them. Claim searches start from one
 * of two select strings that join the patient name row, and in one case also the insured name row.
 * GetServiceLines follows its fill with processSL, which adds combined code columns to the fresh
 * table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Calvirix.Hipaa.Analytics;

namespace Calvirix.Hipaa.PaymentAnalytics
{
    /// <summary>
    /// The DataSet and connection string are fixed at construction, and the caller reads results
    /// through its own reference to the same DataSet.
    /// </summary>
    internal class SearchClaim
    {
        string _con;
        DataSet _ds;

        internal SearchClaim(DataSet ds, string conString)
        {
            _ds = ds;
            _con = conString;
        }

        #region Search Batch Info from ISA Control

        internal void SearchISA(string senderQ, string sender, string ControlNo, string tbl)
        {
            string sql = "Select * from EdiIsa ";
            List<SqlParameter> pars = new List<SqlParameter>();

            string sCondition = "";
            if (!string.IsNullOrEmpty(senderQ))
            {
                sCondition = " SenderQualifier = @senderQ";
                pars.Add(new SqlParameter("@senderQ", senderQ));
            }
            if (!string.IsNullOrEmpty(sender))
            {
                if (sCondition.Length > 0) sCondition += " AND ";
                sCondition += " Sender = @sender";
                pars.Add(new SqlParameter("@sender", sender));
            }
            if (!string.IsNullOrEmpty(ControlNo))
            {
                if (sCondition.Length > 0) sCondition += " AND ";
                sCondition += " ControlNumber = @controlNo";
                pars.Add(new SqlParameter("@controlNo", ControlNo));
            }
            if (!string.IsNullOrEmpty(sCondition))
            {
                sql += " WHERE " + sCondition;
            }

            search(sql, tbl, pars.ToArray());
        }

        internal void SearchBatchesByDate(DateTime dtFrom, DateTime dtTo, string tbl)
        {

            string sCondition = "Select * from Edi835 Where PaymentDate between "
                + "@dtFrom"
                + " AND "
                + "@dtTo";

            search(sCondition, tbl,
                new SqlParameter("@dtFrom", SqlDbType.DateTime) { Value = dtFrom.Date },
                new SqlParameter("@dtTo", SqlDbType.DateTime) { Value = dtTo.Date });
        }
        #endregion

        #region Search Claims
        internal void SearchClaimByPatientNumber(string PatientNo, string tbl)
        {
            string strSearch = SelectClaimPmt();
            List<SqlParameter> pars = new List<SqlParameter>();
            // A null or empty patient number adds no WHERE, so every claim that has a patient name
            // row is returned.
            if (!string.IsNullOrEmpty(PatientNo))
            {
                strSearch += " WHERE C.PatientControlNo = @patientNo";
                pars.Add(new SqlParameter("@patientNo", PatientNo));
            }

            search(strSearch, tbl, pars.ToArray());
        }

        /// <summary>
        /// Names match as prefixes, so "Smi" becomes "Smi%" and finds any last name starting with
        /// it. An empty name drops that filter, and both empty returns all claims. The Length
        /// checks need both arguments to be non-null.
        /// </summary>
        internal void SearchClaimByPatientName(string sFirst, string sLast, string tbl)
        {
            // Starting from null works because C# concatenation treats a null string as empty; the
            // And is added only when a last-name condition came first.
            string sCondition = null;
            List<SqlParameter> pars = new List<SqlParameter>();

            if (sLast.Length > 0)
            {
                sCondition += " P.Last like @last";
                pars.Add(new SqlParameter("@last", sLast + "%"));
            }

            if (sFirst.Length > 0)
            {
                if (sLast.Length > 0)
                {
                    sCondition += " And ";
                }
                sCondition += " P.First like @first";
                pars.Add(new SqlParameter("@first", sFirst + "%"));
            }

            string strSearch = SelectClaimPmt();
            if (!string.IsNullOrEmpty(sCondition))
            {
                strSearch += " WHERE " + sCondition;
            }

            search(strSearch, tbl, pars.ToArray());
        }

        /// <summary>
        /// The prefix rules match the patient search, but here they apply to the insured's name
        /// row, which is why this uses the select that also joins EntityNames as I.
        /// </summary>
        internal void SearchClaimByInsuredName(string sFirst, string sLast, string tbl)
        {
            string sCondition = null;
            List<SqlParameter> pars = new List<SqlParameter>();
            if (sLast.Length > 0)
            {
                sCondition += " I.Last like @last";
                pars.Add(new SqlParameter("@last", sLast + "%"));
            }

            if (sFirst.Length > 0)
            {
                if (sLast.Length > 0)
                {
                    sCondition += " And ";
                }
                sCondition += " I.First like @first";
                pars.Add(new SqlParameter("@first", sFirst + "%"));
            }

            string strSearch = SelectClaimPmtForInsured();
            if (!string.IsNullOrEmpty(sCondition))
            {
                strSearch += " WHERE " + sCondition;
            }

            search(strSearch, tbl, pars.ToArray());
        }

        internal void SearchClaimByServiceStartDate(DateTime dtFrom, DateTime dtTo, string tbl)
        {
            string strSearch = SelectClaimPmt();

            strSearch += " WHERE C.ServiceStartDate between @dtFrom and @dtTo";

            search(strSearch, tbl,
                new SqlParameter("@dtFrom", SqlDbType.DateTime) { Value = dtFrom.Date },
                new SqlParameter("@dtTo", SqlDbType.DateTime) { Value = dtTo.Date });
        }

        /// <summary>
        /// Both joins are inner, so a claim whose patient or insured name row is missing is left
        /// out of every search built on this string.
        /// </summary>
        private string SelectClaimPmtForInsured()
        {
            return "Select C.*, (P.first+' '+P.last) as PatientName, "
                + "(P.IdCodeQualifier+':'+P.IdCode) as PatientID,"
                + "(I.first+' '+I.last) as InsuredName, "
                + "(I.IdCodeQualifier+':'+I.IdCode) as InsuredID "
                + "FROM ClaimPmts C "
                + "Inner Join EntityNames P on C.PatientNameId=P.ID "
                + "Inner Join EntityNames I on C.InsuredNameId=I.ID ";
        }

        /// <summary>
        /// The trailing space lets callers append " WHERE ..." directly, and the alias P here is
        /// what SearchClaimByPatientName filters on.
        /// </summary>
        private string SelectClaimPmt()
        {
            return "Select C.*, (P.first+' '+P.last) as PatientName, "
                + "(P.IdCodeQualifier+':'+P.IdCode) as PatientID  " +
                "From ClaimPmts C Inner Join EntityNames P on C.PatientNameId=P.ID ";
        }
        #endregion

        #region Claim details
        internal void GetServiceLines(int ClaimPmtID, string tbl)
        {
            string strSearch = "Select * from ServicelinePmts where ClaimPmtId=" + ClaimPmtID.ToString();
            search(strSearch, tbl);

            // processSL must run after search, because it works on the table that search just
            // filled.
            processSL(tbl);
        }

        private void processSL(string tbl)
        {
            DataTable slTbl = _ds.Tables[tbl];

            // The work is skipped only if the table already has an HCPCS column; because search
            // recreates the table on each call, the columns are added every time unless the query
            // returned one.
            if (!slTbl.Columns.Contains("HCPCS"))
            {
                DataColumn hcpcs = new DataColumn("HCPCS", typeof(string));
                hcpcs.AllowDBNull = true;
                slTbl.Columns.Add(hcpcs);

                DataColumn mods = new DataColumn("Modifiers", typeof(string));
                mods.AllowDBNull = true;
                slTbl.Columns.Add(mods);

                DataColumn orig_hcpcs = new DataColumn("OriginalHCPCS", typeof(string));
                orig_hcpcs.AllowDBNull = true;
                slTbl.Columns.Add(orig_hcpcs);

                DataColumn orig_mods = new DataColumn("OriginalModifiers", typeof(string));
                orig_mods.AllowDBNull = true;
                slTbl.Columns.Add(orig_mods);



                foreach (DataRow r in slTbl.Rows)
                {
                    // ToString turns DBNull into an empty string, so qualifier HC with code A1
                    // reads "HC:A1" and a line with neither reads ":". Modifiers are joined with
                    // no separator, so 25 and 59 become "2559".
                    r["HCPCS"] = r["AdjudicatedPC_Qualifier"].ToString() + ":" + r["AdjudicatedPC_Code"].ToString();
                    r["Modifiers"] = r["AdjudicatedPC_Modifier1"].ToString() + r["AdjudicatedPC_Modifier2"] +
                        r["AdjudicatedPC_Modifier3"] + r["AdjudicatedPC_Modifier4"];

                    r["OriginalHCPCS"] = r["OriginalPC_Qualifier"] + ":" + r["OriginalPC_Code"];
                    r["OriginalModifiers"] = r["OriginalPC_Modifier1"].ToString() + r["OriginalPC_Modifier2"] +
                        r["OriginalPC_Modifier3"] + r["OriginalPC_Modifier4"];
                }
                // Marks the filled-in values as unchanged, so the table shows no pending edits.
                slTbl.AcceptChanges();
            }
        }

        internal void GetClaimAdjustments(int ClaimPmtID, string tbl)
        {
            string strSearch = "Select * from PmtAdjustments where ClaimPmtId=" + ClaimPmtID.ToString();
            search(strSearch, tbl);
        }

        internal void GetSLinesAdjustments(int slAdjustmentID, string tbl)
        {
            // The id passed in is compared with ServiceLinePmtId, so the result holds the
            // adjustments of one service line rather than of a claim.
            string strSearch = "Select * from PmtAdjustments where ServiceLinePmtId=" + slAdjustmentID.ToString();
            search(strSearch, tbl);
        }
        #endregion

        /// <summary>
        /// Fill opens and closes the connection itself. The old table is removed first because
        /// filling an existing table would merge into the previous result and keep its columns,
        /// such as those processSL added.
        /// </summary>
        void search(string sSql, string tbl, params SqlParameter[] pars)
        {
            using (SqlConnection myConnection = new SqlConnection(_con))
            {
                SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sSql, myConnection));
                da.SelectCommand.Parameters.AddRange(pars);
                if (_ds.Tables.Contains(tbl))
                {
                    _ds.Tables.Remove(tbl);
                }
                da.Fill(_ds, tbl);
            }
        }
    }
}
