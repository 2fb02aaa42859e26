// Stand-in for the maker's X12 translator (835 reader), written for this project from the X12
// 005010X221A1 (and 004010X091A1) implementation guides.
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Edi.Bin
{
    /// <summary>
    /// Reads one 835 set: header (BPR, TRN, REF, DTM), 1000A payer, 1000B payee, 2000 LX groups,
    /// 2100 claims (CLP), 2110 lines (SVC) and PLB.
    /// </summary>
    internal class Reader835 : X12Parser
    {
        #region Element tables
        static readonly string[] BPR = { "TxnHandlingCode", "PaymentAmount", "CreditDebitCode", "PaymentMethodCode", "PaymentFormatCode",
            "PayerDFINumberQualifier", "PayerDFINumber", "PayerAccountNumberQualifier", "PayerAccountNumber", "OriginatingCompanyID",
            "OriginatingCompanySupplementalCode", "PayeeDFINumberQualifier", "PayeeDFINumber", "PayeeAccountNumberQualifier",
            "PayeeAccountNumber", "PaymentDate" };
        static readonly string[] TRN = { "TraceTypeCode", "CheckOrEftNo", "PayerEIN", "PayerSupplementalID" };
        static readonly string[] TS3 = { "ProviderID", "FacilityTypeCode", "FiscalPeriod", "TotalClaimCount", "TotalClaimCharge",
            null, null, null, null, null, null, null, "TotalMSPPayerAmount", null, "TotalNonLabChargeAmount", null,
            "TotalHCPCSReportedChargeAmount", "TotalHCPCSPayableAmount", null, "TotalProfessionalComponentAmount",
            "TotalMSPPatientLiabilityNetAmount", "TotalPatientReimbursementAmount", "TotalPIPClaimCount", "TotalPIPAdjustmentAmount" };
        static readonly string[] TS2 = Enumerable.Range(1, 19).Select(i => "TS2" + i.ToString("00")).ToArray();
        static readonly string[] CLP = { "PatientControlNo", "ClaimStatusCode", "ChargeAmount", "PaymentAmount", "PatientResponsibleAmount",
            "FilingCode", "PayerClaimControlNumber", "FacilityTypeCode", "FrequencyCode", null, "DRGCode", "DRGWeight", "DischargeFraction" };
        /// <summary>MIA01..MIA25; "*" marks a remark code.</summary>
        static readonly string[] MIA = { "CoveredDayOrVisitCount", "PPSOutlierAmt", "LifetimePsychiatricDayCount", "DRGAmt", "*",
            "ClaimDisproportionalShareAmt", "MSPPassThruAmt", "PPSCapitalAmt", "PPSDRG_FederalCapitalAmt", "PPSDRG_HospitalCapitalAmt",
            "PPSDRG_DisproportioanlCapitalAmt", "OldCapitalAmt", "PPSCapitalIMEAmt", "PPSHospitalDRGAmt", "CostReportDayCount",
            "PPSFederalDRGAmt", "PPSCapitalOutlierAmt", "PPSIndirectTeachingAmt", "InNonPayableProfessionalAmt", "*", "*", "*", "*", "*",
            "PPSCapitalExceptionAmt" };
        /// <summary>MOA01..MOA09.</summary>
        static readonly string[] MOA = { "ReimburseRate", "HcpcsPayableAmt", "*", "*", "*", "*", "*", "EsrdPaymentAmt", "OutNonPayableProfessionalAmt" };
        /// <summary>2100 NM101 → ClaimPmt name member.</summary>
        static readonly Dictionary<string, string> Names = Map("QC=PatientName IL=InsuredName 74=CorrectedPatientOrInsuredName 82=ProviderName TT=CrossoverCarrierName PR=CorrectedPriorityPayerName GB=OtherSubscriberName");
        #endregion

        enum L { Header, Payer, Payee, Group, Claim, Line, Plb }
        L level = L.Header;
        C835 c;
        ClaimPmtGroup group;
        ClaimPmt claim;
        ServiceLinePmt line;

        internal override object Begin(string idCode, string controlNo, string convention, int segmentCount)
        {
            return c = new C835 { TSIdCode = idCode, TSControlNo = controlNo, TSConventionReference = convention, TSSegmentCount = segmentCount };
        }

        internal override bool Take(string id, string[] s)
        {
            switch (id)
            {
                case "BPR": if (level != L.Header) return false; Fill(c, s, BPR); return true;
                case "TRN": if (level != L.Header) return false; Fill(c, s, TRN); return true;
                case "CUR": return level == L.Header;
                case "N1":
                    if (level > L.Payee) return false;
                    if (E(s, 1) == "PR") { level = L.Payer; c.Payer = new USPayer { Name = N1(s) }; }
                    else if (E(s, 1) == "PE") { level = L.Payee; c.Payee = new Payee(); c.Payee.Provider.Name = N1(s); }
                    else return false;
                    return true;
                case "RDM": if (level != L.Payee) return false; Fill(c.Payee, s, "DeliveryMethod", "DeliveryName", "DeliveryNumber"); return true;
                case "LX":
                    if (level < L.Payee || level == L.Plb) return false;
                    c.ClaimPmtGroups.Add(group = new ClaimPmtGroup { LineNumber = Int(E(s, 1)) });
                    level = L.Group;
                    return true;
                case "TS3": if (level != L.Group) return false; group.TS3Present = true; Fill(group, s, TS3); return true;
                case "TS2": if (level != L.Group) return false; group.TS2Present = true; Fill(group, s, TS2); return true;
                case "CLP":
                    if (level < L.Payee || level == L.Plb) return false;
                    if (group == null) c.ClaimPmtGroups.Add(group = new ClaimPmtGroup());
                    group.ClaimPmts.Add(claim = new ClaimPmt());
                    Fill(claim, s, CLP);
                    level = L.Claim;
                    return true;
                case "SVC":
                    if (level != L.Claim && level != L.Line) return false;
                    claim.ServiceLinePmts.Add(line = new ServiceLinePmt());
                    line.AdjudicatedPC = Pc(E(s, 1));
                    Fill(line, s, null, "ChargedAmount", "PaymentAmount", "NubcRevenueCode", "PaidUoS", null, "OriginalUoS");
                    if (E(s, 6) != null) line.OriginalPC = Pc(E(s, 6));
                    level = L.Line;
                    return true;
                case "PLB":
                    if (level < L.Payee) return false;
                    var plb = new ProviderLevelAdjustment { ProviderNPI = E(s, 1), FiscalPeriod = E(s, 2) };
                    for (int i = 3; i < s.Length; i += 2)
                        if (E(s, i) != null)
                            plb.ProviderAdjustments.Add(new ProviderAdjustment { Reason = C(s, i, 1), AdjustmentID = C(s, i, 2), Amount = Dec(E(s, i + 1)) });
                    c.ProviderLevelAdjustments.Add(plb);
                    level = L.Plb;
                    return true;
            }
            switch (level)
            {
                case L.Header: return Header(id, s);
                case L.Payer: return Party(c.Payer, id, s);
                case L.Payee: return Party(c.Payee.Provider, id, s);
                case L.Claim: return Claim(id, s);
                case L.Line: return Line(id, s);
            }
            return false;
        }

        /// <summary>Header REF*EV / *F2 and DTM*405; other header REFs and DTMs have no member.</summary>
        bool Header(string id, string[] s)
        {
            if (id == "REF" && E(s, 1) == "EV") c.ReceiverID = E(s, 2);
            else if (id == "REF" && E(s, 1) == "F2") c.VersionID = E(s, 2);
            else if (id == "DTM" && E(s, 1) == "405") c.ProductionDate = Date(E(s, 2));
            else return id == "REF" || id == "DTM";
            return true;
        }

        /// <summary>2100 segments after CLP.</summary>
        bool Claim(string id, string[] s)
        {
            switch (id)
            {
                case "CAS": claim.Adjustments.AddRange(Cas(s)); return true;
                case "NM1":
                    if (!Names.TryGetValue(E(s, 1) ?? "", out string member)) return false;
                    Set(claim, member, Nm1(s));
                    return true;
                case "MIA": Remarks(s, MIA); return true;
                case "MOA": Remarks(s, MOA); return true;
                case "REF": claim.REFs.Add(Seg<REF>(s)); return true;
                case "DTM":
                    if (E(s, 1) == "232") claim.ServiceStartDate = Date(E(s, 2));
                    else if (E(s, 1) == "233") claim.ServiceEndDate = Date(E(s, 2));
                    else claim.DTMs.Add(Seg<DTM>(s));
                    return true;
                case "PER":
                    claim.Contacts = claim.Contacts == null ? Per(s).ToString() : claim.Contacts + ";" + Per(s);
                    return true;
                case "AMT":
                    if (E(s, 1) == "AU") claim.AllowedAmount = Dec(E(s, 2)); else claim.AMTs.Add(Seg<AMT>(s));
                    return true;
                case "QTY": claim.QTYs.Add(Seg<QTY>(s)); return true;
            }
            return false;
        }

        /// <summary>Fills the MIA or MOA amounts and appends its remark codes ("*" positions) to RemarkCodes.</summary>
        void Remarks(string[] s, string[] table)
        {
            Fill(claim, s, table.Select(n => n == "*" ? null : n).ToArray());
            var codes = Enumerable.Range(1, table.Length).Where(i => table[i - 1] == "*" && E(s, i) != null).Select(i => E(s, i));
            string joined = string.Join(":", new[] { claim.RemarkCodes }.Concat(codes).Where(x => x != null));
            claim.RemarkCodes = joined.Length == 0 ? null : joined;
        }

        /// <summary>2110 segments after SVC.</summary>
        bool Line(string id, string[] s)
        {
            switch (id)
            {
                case "DTM":
                    if (E(s, 1) == "472") line.ServiceStartDate = line.ServiceEndDate = Date(E(s, 2));
                    else if (E(s, 1) == "150") line.ServiceStartDate = Date(E(s, 2));
                    else if (E(s, 1) == "151") line.ServiceEndDate = Date(E(s, 2));
                    return true;
                case "CAS": line.Adjustments.AddRange(Cas(s)); return true;
                case "REF":
                    if (E(s, 1) == "6R") line.LineControlNo = E(s, 2); else line.REFs.Add(Seg<REF>(s));
                    return true;
                case "AMT":
                    if (E(s, 1) == "B6") line.AllowedAmount = Dec(E(s, 2)); else line.AMTs.Add(Seg<AMT>(s));
                    return true;
                case "QTY": line.QTYs.Add(Seg<QTY>(s)); return true;
                case "LQ": line.RemarkCodes.Codes.Add(new QuoteCode { Qualifier = E(s, 1), Code = E(s, 2) }); return true;
            }
            return false;
        }
    }
}
