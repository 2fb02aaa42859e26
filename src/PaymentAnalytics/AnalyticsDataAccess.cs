/*
 * Totals payment service lines for a date window into two dictionaries keyed by code, and deletes
 * a payment batch together with the rows beneath it. CollectData joins each batch to its claim
 * groups, claim payments and service lines. It sorts each line by qualifier into the HCPCSs or
 * NUBCs map and sums a count and amounts per code, then fills in averages in a second pass.
 * DeletePayment runs a fixed list of deletes inside one transaction, so the batch and its children
 * go together or not at all.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Calvirix.Hipaa.Analytics;

namespace Calvirix.Hipaa.PaymentAnalytics
{
    /// <summary>
    /// Running totals for one code: Count, Charged and Paid grow with each matching service line,
    /// while the two averages stay zero until CollectData's final loops set them.
    /// </summary>
    public class CodeData
    {
        public int Count { get; set; }
        public decimal Charged { get; set; }
        public decimal Paid { get; set; }

        public decimal AveCharged { get; set; }
        public decimal AvePaid { get; set; }

        public CodeData()
        {

        }
    }

    public class Query
    {
        public static void CollectData(DateTime dtFrom, DateTime dtTo,
            out Dictionary<string, CodeData> HCPCSs, out Dictionary<string, CodeData> NUBCs)
        {

            HCPCSs = new Dictionary<string, CodeData>();
            NUBCs = new Dictionary<string, CodeData>();

            // Only the service line columns are returned, and the reader needs the four it looks
            // up by name below; every line under a batch whose PaymentDate falls in the window is
            // read.
            string sSql = "Select SP.* From Edi835 C " +
            "join ClaimPmtGroups G on C.Id = G.Edi835Id " +
            "join ClaimPmts P on G.Id = P.ClaimPmtGroupId " +
            "join ServiceLinePmts SP on P.Id = SP.ClaimPmtId " +
            "Where C.PaymentDate between @dtFrom and @dtTo";
            try
            {
                using (SqlConnection myConnection = new SqlConnection(Calvirix.Hipaa.Analytics.Properties.Settings.Default.DbConnectionString835))
                {
                    string NOLOCK = sSql;
                    myConnection.Open();
                    SqlCommand myCommand = new SqlCommand(NOLOCK, myConnection);
                    myCommand.Parameters.Add("@dtFrom", SqlDbType.DateTime).Value = dtFrom.Date;
                    // Both bounds are cut to midnight, and between includes both ends, so a
                    // one-day window matches only rows stamped at that day's midnight.
                    myCommand.Parameters.Add("@dtTo", SqlDbType.DateTime).Value = dtTo.Date;
                    SqlDataReader r = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

                    int iTyp = r.GetOrdinal("AdjudicatedPC_Qualifier");
                    int iCode = r.GetOrdinal("AdjudicatedPC_Code");
                    int iChrgAmt = r.GetOrdinal("ChargedAmount");
                    int iPymtAmt = r.GetOrdinal("PaymentAmount");

                    while (r.Read())
                    {
                        string sQal = r.GetString(iTyp);
                        string sCode = r.GetString(iCode);
                        decimal chrgAmt = r.GetDecimal(iChrgAmt);
                        decimal pymtAmt = r.GetDecimal(iPymtAmt);

                        CodeData d = null;

                        // Only the "HC" and "NU" qualifiers select a map; any other qualifier
                        // leaves d null, so the row is read but not counted.
                        switch (sQal)
                        {
                            case "HC":
                                if (HCPCSs.ContainsKey(sCode))
                                {
                                    d = HCPCSs[sCode];
                                }
                                else
                                {
                                    // An entry is created on the first line seen for its code and
                                    // counted right below, so every entry in either map leaves the
                                    // loop with a Count of at least one.
                                    d = new CodeData();
                                    d.Count = 0;
                                    d.Charged = decimal.Zero;
                                    d.Paid = decimal.Zero;
                                    HCPCSs.Add(sCode, d);
                                }
                                break;
                            case "NU":
                                if (NUBCs.ContainsKey(sCode))
                                {
                                    d = NUBCs[sCode];
                                }
                                else
                                {
                                    d = new CodeData();
                                    d.Count = 0;
                                    d.Charged = decimal.Zero;
                                    d.Paid = decimal.Zero;
                                    NUBCs.Add(sCode, d);
                                }
                                break;
                        }

                        if (d != null)
                        {
                            d.Count++;
                            d.Charged += chrgAmt;
                            d.Paid += pymtAmt;
                        }
                    }
                    // Count is never zero here, as noted above; for two lines of one code charged
                    // 100 and 50 and paid 80 and 40, Count is 2, AveCharged 75 and AvePaid 60.
                    foreach (KeyValuePair<string, CodeData> pair in HCPCSs)
                    {
                        pair.Value.AveCharged = pair.Value.Charged / pair.Value.Count;
                        pair.Value.AvePaid = pair.Value.Paid / pair.Value.Count;
                    }

                    foreach (KeyValuePair<string, CodeData> pair in NUBCs)
                    {
                        pair.Value.AveCharged = pair.Value.Charged / pair.Value.Count;
                        pair.Value.AvePaid = pair.Value.Paid / pair.Value.Count;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Removes the payment batches (Edi835 rows) matching both payer EIN and check or EFT number
        /// with the rows below them, in one transaction, and returns how many rows were deleted in
        /// all. A null argument is sent as an empty string rather than as NULL.
        /// </summary>
        public static int DeletePayment(string PayerEIN, string EftOrCheckNo)
        {
            using (SqlConnection myConnection = new SqlConnection(Calvirix.Hipaa.Analytics.Properties.Settings.Default.DbConnectionString835))
            {

                myConnection.Open();
                // Children before parents, as the foreign keys ask: adjustments, service line
                // payments, claim payments, claim payment groups, provider adjustments, the batch.
                string batch = " In (Select ID From Edi835 where PayerEIN=@PayerEIN And CheckOrEftNo=@EftOrCheckNo)";
                // The claims subquery nests the batch subquery, and the lines subquery nests
                // claims, so each delete finds its rows by walking up through tables that must
                // still hold them.
                string claims = " In (Select P.ID From ClaimPmts P Join ClaimPmtGroups G on P.ClaimPmtGroupId=G.ID where G.Edi835Id" + batch + ")";
                string lines = " In (Select ID From ServiceLinePmts where ClaimPmtId" + claims + ")";
                int count = 0;
                using (SqlTransaction txn = myConnection.BeginTransaction())
                {
                    // Besides key order, this order keeps the subqueries working: adjustments go
                    // while ServiceLinePmts and ClaimPmts still exist, ClaimPmts goes before the
                    // ClaimPmtGroups it joins, and Edi835 goes last because every other statement
                    // reads it.
                    foreach (string sql in new[] { "Delete From PmtAdjustments where ClaimPmtId" + claims + " Or ServiceLinePmtId" + lines,
                        "Delete From ServiceLinePmts where ID" + lines, "Delete From ClaimPmts where ID" + claims,
                        "Delete From ClaimPmtGroups where Edi835Id" + batch, "Delete From ProviderAdjustments where Edi835Id" + batch,
                        "Delete From Edi835 where PayerEIN=@PayerEIN And CheckOrEftNo=@EftOrCheckNo" })
                    {
                        SqlCommand myCommand = new SqlCommand(sql, myConnection, txn);
                        myCommand.Parameters.AddWithValue("@PayerEIN", PayerEIN ?? string.Empty);
                        myCommand.Parameters.AddWithValue("@EftOrCheckNo", EftOrCheckNo ?? string.Empty);
                        // Affected rows from all six statements are summed, so the result counts
                        // children as well as batches, and zero means no batch matched.
                        count += myCommand.ExecuteNonQuery();
                    }
                    // If any delete throws, Commit is never reached, and disposing the transaction
                    // rolls back the deletes already run.
                    txn.Commit();
                }
                return count;
            }
        }
    }
}
