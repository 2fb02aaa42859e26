// Stand-in for the maker's X12 translator (837 reader), written for this project from the X12
// 005010X222A1 (professional) and 005010X223A2 (institutional) implementation guides.
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data.Qualifier;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Edi.Bin
{
    /// <summary>
    /// Reads one 837P or 837I set: header, HL*20 billing providers, HL*22 subscribers, HL*23
    /// patients, 2300 claims with 2310 providers, 2320/2330 other subscribers, 2400 lines with
    /// 2410 drug, 2420 providers and 2430 adjudications. NM1 opens a party (provider, person or
    /// payer) that takes the N3, N4, REF, PER, PRV and DMG after it.
    /// </summary>
    internal class Reader837 : X12Parser
    {
        #region Entity tables (NM101 → member)
        static readonly Dictionary<string, string> ClaimP2310 = Map("DN=ReferringProvider P3=ReferringPrimaryCare 82=RenderingProvider 77=ServiceFacility DQ=SupervisingProvider PW=AmbulancePickUpLocation 45=AmbulanceDropOffLocation");
        static readonly Dictionary<string, string> ClaimI2310 = Map("71=AttendingProvider 72=OperatingPhysician ZZ=OtherOperatingPhysician 82=RenderingProvider 77=ServiceFacility DN=ReferringProvider");
        static readonly Dictionary<string, string> Other2330 = Map("DN=OtherPayerReferringProvider P3=OtherPayerReferringPrimaryCareProvider 82=OtherPayerRenderingProvider 77=OtherPayerServiceFacility DQ=OtherPayerSupervisingProvider 85=OtherPayerBillingProvider 71=OtherPayerAttendingProvider 72=OtherPayerOperatingProvider ZZ=OtherPayerOtherOperatingProvider");
        static readonly Dictionary<string, string> LineP2420 = Map("82=RenderingProvider QB=PurchasedServiceProvider 77=ServiceFacility DQ=SupervisingProvider DK=OrderingProvider DN=ReferringProvider P3=ReferringPrimaryCare PW=AmbulancePickUpLocation 45=AmbulanceDropOffLocation");
        static readonly Dictionary<string, string> LineI2420 = Map("72=OperatingPhysician ZZ=OtherOperatingPhysician 82=RenderingProvider DN=ReferringProvider");
        #endregion

        /// <summary>The loop the reader stands in.</summary>
        enum L { Header, Billing, Subscriber, Patient, Claim, OtherSub, Line, LineAdj }

        readonly bool inst;
        L level = L.Header;
        C837 c;
        BillingProvider bp;
        Subscriber sub;
        Patient pat;
        Claim claim;
        OtherSubscriber os;
        ServiceLine line;
        LineAdjudication adj;
        /// <summary>The provider, person or payer of the last NM1 (null after a loop's start segment).</summary>
        object party;
        /// <summary>The 2330B other payer is open (its REF*G1/F8 belong to the other subscriber).</summary>
        bool otherPayer;

        internal Reader837(bool institutional) { inst = institutional; }

        internal override object Begin(string idCode, string controlNo, string convention, int segmentCount)
        {
            return c = new C837 { TSIdCode = idCode, TSControlNo = controlNo, TSConventionReference = convention, TSSegmentCount = segmentCount };
        }

        internal override bool Take(string id, string[] s)
        {
            switch (id)
            {
                case "BHT":
                    if (level != L.Header) return false;
                    Fill(c, s, "StructureCode", "PurposeCode", "BatchReferenceNo", "BatchDateTime", null, "TypeCode");
                    string hhmm = E(s, 5) ?? "";
                    if (c.BatchDateTime.HasValue && hhmm.Length >= 4)
                        c.BatchDateTime = c.BatchDateTime.Value.AddHours(Int(hhmm.Substring(0, 2)) ?? 0).AddMinutes(Int(hhmm.Substring(2, 2)) ?? 0);
                    return true;
                case "HL": return Hl(s);
                case "CUR": return level == L.Billing; // 2000A currency: no member
                case "NM1": return Nm1Loop(s);
                case "SBR": return Sbr(s);
                case "PAT":
                    if ((level != L.Subscriber && level != L.Patient) || party != null) return false;
                    if (pat == null) sub.Patients.Add(pat = SelfPatient());
                    pat.RelationshipCode = E(s, 1) ?? pat.RelationshipCode;
                    Fill(pat, s, null, null, null, null, null, "DOD", null, "Weight", "Pregnant");
                    return true;
                case "CLM": return Clm(s);
                case "LX":
                    if (level < L.Claim) return false;
                    claim.ServiceLines.Add(line = inst ? (ServiceLine)new ServiceLineI() : new ServiceLineP());
                    line.LineNumber = Int(E(s, 1)) ?? claim.ServiceLines.Count;
                    Enter(L.Line);
                    return true;
                case "SV1":
                case "SV2":
                    if (level != L.Line || line.ProcedureCode != null || line.Charged != null || (id == "SV2") != inst) return false;
                    if (inst) { line.NUBC = E(s, 1); Fill(line, s, null, null, "Charged", "UnitCode", "Quantity", null, "ChargedNotCovered"); }
                    else Fill(line, s, null, "Charged", "UnitCode", "Quantity");
                    if (E(s, inst ? 2 : 1) != null) line.ProcedureCode = Pc(E(s, inst ? 2 : 1));
                    return true;
                case "SVD":
                    if (level != L.Line && level != L.LineAdj) return false;
                    line.LineAdjudications.Add(adj = new LineAdjudication());
                    Fill(adj, s, "OtherPayerID", "PaidAmount", null, "NUBC", "Quantity", "BundledLineNo");
                    adj.ProcedureCode = Pc(E(s, 3));
                    Enter(L.LineAdj);
                    return true;
                case "LQ": case "FRM": return level == L.Line || level == L.LineAdj; // 2440 form identification: no member
                case "N3": case "N4": case "PER": case "PRV": case "DMG":
                    return PartySeg(id, s);
            }
            switch (level)
            {
                case L.Header: return false;
                case L.Claim: return party != null ? PartySeg(id, s) : ClaimSeg(id, s);
                case L.OtherSub: return OtherSeg(id, s);
                case L.Line: return party != null ? PartySeg(id, s) : LineSeg(id, s);
                case L.LineAdj: return LineAdjSeg(id, s);
                default: return PartySeg(id, s);
            }
        }

        /// <summary>Starts a loop: the level changes and no party is open.</summary>
        void Enter(L l) { level = l; party = null; otherPayer = false; }

        #region Hierarchy
        /// <summary>HL*20 billing provider, HL*22 subscriber (under a billing provider), HL*23 patient (under a subscriber).</summary>
        bool Hl(string[] s)
        {
            switch (E(s, 3))
            {
                case "20":
                    c.BillingProviders.Add(bp = new BillingProvider());
                    sub = null; pat = null; claim = null;
                    Enter(L.Billing);
                    return true;
                case "22":
                    if (bp == null) return false;
                    bp.Subscribers.Add(sub = new Subscriber());
                    pat = null; claim = null;
                    Enter(L.Subscriber);
                    return true;
                case "23":
                    if (sub == null) return false;
                    sub.Patients.Add(pat = new Patient());
                    claim = null;
                    Enter(L.Patient);
                    return true;
            }
            return false;
        }

        /// <summary>The patient made from a subscriber who is the patient (no HL*23).</summary>
        Patient SelfPatient() => new Patient { RelationshipCode = "18", Person = sub.Person };

        /// <summary>SBR: the subscriber's own (2000B) or a 2320 other subscriber after a claim.</summary>
        bool Sbr(string[] s)
        {
            if (level == L.Subscriber && party == null && sub.PayerResponsibilityCode == null)
            {
                Fill(sub, s, "PayerResponsibilityCode", "PatientRelationCode", "GroupPolicyNumber", "GroupPolicyName", "InsuranceType",
                    null, null, null, "ClaimFilingCode");
                return true;
            }
            if (level != L.Claim && level != L.OtherSub) return false;
            claim.OtherSubscribers.Add(os = new OtherSubscriber());
            Fill(os, s, "PayerSequenceNo", "RelationshipCode", "GroupPolicyNumber", "InsuredGroupName", "InsuranceType",
                null, null, null, "ClaimFilingCode");
            Enter(L.OtherSub);
            return true;
        }

        /// <summary>CLM: a new claim of the current patient (the subscriber when there is no HL*23).</summary>
        bool Clm(string[] s)
        {
            if (level < L.Subscriber || (level == L.Subscriber && sub.Person == null)) return false;
            if (pat == null) sub.Patients.Add(pat = SelfPatient());
            pat.Claims.Add(claim = inst ? (Claim)new ClaimI() : new ClaimP());
            Fill(claim, s, "PatientControlNo", "TotalCharge", null, null, null, "ProviderSignature", "ProviderAcceptAssigment",
                "BenefitAssignment", "ROI", "PatientSignature", null, "SpecialProgram");
            claim.FacilityCode = C(s, 5, 1); claim.FacilityCodeQualifier = C(s, 5, 2); claim.ClaimFrequency = C(s, 5, 3);
            claim.RelatedCauseCode1 = C(s, 11, 1); claim.RelatedCauseCode2 = C(s, 11, 2); claim.RelatedCauseCode3 = C(s, 11, 3);
            claim.AutoAccidentStateCode = claim.AutoAccidentState = C(s, 11, 4); claim.AutoAccidentCountryCode = C(s, 11, 5);
            claim.DelayReason = E(s, 20);
            Enter(L.Claim);
            return true;
        }
        #endregion

        #region Parties
        /// <summary>NM1: opens the party its entity code names in the current loop.</summary>
        bool Nm1Loop(string[] s)
        {
            string e = E(s, 1) ?? "";
            USName n = Nm1(s);
            Dictionary<string, string> table = null;
            object owner = null;
            switch (level)
            {
                case L.Header:
                    if (e == EntityId.Submitter) party = c.Submitter = new USProvider { Name = n };
                    else if (e == EntityId.Receiver) party = c.Receiver = new USProvider { Name = n };
                    else return false;
                    return true;
                case L.Billing:
                    if (e == EntityId.BillingProvider) bp.Provider.Name = n;
                    else if (e == EntityId.PayTo) bp.PayTo = new USProvider { Name = n };
                    else if (e == EntityId.PayToPlan) bp.PayToPlan = new USProvider { Name = n };
                    else return false;
                    party = e == EntityId.BillingProvider ? bp.Provider : e == EntityId.PayTo ? bp.PayTo : bp.PayToPlan;
                    return true;
                case L.Subscriber:
                    if (e == EntityId.Subscriber) { party = sub.Person = new USPerson { Name = n }; if (pat != null) pat.Person = sub.Person; }
                    else if (e == EntityId.Payer) party = sub.Payer = new USPayer { Name = n };
                    else return false;
                    return true;
                case L.Patient:
                    if (e != EntityId.Patient) return false;
                    party = pat.Person = new USPerson { Name = n };
                    return true;
                case L.Claim: table = inst ? ClaimI2310 : ClaimP2310; owner = claim; break;
                case L.OtherSub:
                    otherPayer = e == EntityId.Payer;
                    if (e == EntityId.Subscriber) party = os.OtherSubscriberPerson = new USPerson { Name = n };
                    else if (otherPayer) party = os.OtherPayer = new USPayer { Name = n };
                    else { table = Other2330; owner = os; break; }
                    return true;
                case L.Line: table = inst ? LineI2420 : LineP2420; owner = line; break;
            }
            if (table == null || !table.TryGetValue(e, out string member)) return false;
            Set(owner, member, party = new USProvider { Name = n });
            return true;
        }

        /// <summary>N3, N4, REF, PER, PRV, DMG of the open party, with the 837's own REF and PER members.</summary>
        bool PartySeg(string id, string[] s)
        {
            if (party == null)
            {
                // PRV of 2000A comes before NM1*85 and belongs to the billing provider.
                if (id == "PRV" && level == L.Billing) { bp.Provider.TaxonomyCode = E(s, 3); return true; }
                return false;
            }
            if (party is USPerson && (level == L.Subscriber || level == L.Patient))
            {
                // 2010BA / 2010CA property and casualty claim number and contact.
                if (id == "REF" && E(s, 1) == "Y4") { if (level == L.Patient) pat.CasualtyClaimNo = E(s, 2); else sub.CasualtyClaimNo = E(s, 2); return true; }
                if (id == "PER") { if (level == L.Patient) pat.CasualtyClaimContact = Per(s); else sub.CasualtyClaimContact = Per(s); return true; }
            }
            if (otherPayer && id == "REF" && (E(s, 1) == "G1" || E(s, 1) == "F8"))
            {
                if (E(s, 1) == "G1") os.PriorAuthorizationNo = E(s, 2); else os.PayerControlNo = E(s, 2);
                return true;
            }
            if (otherPayer && id == "DTP") return true; // 2330B adjudication date: no member
            return Party(party, id, s);
        }
        #endregion

        #region Claim, other subscriber, line
        /// <summary>2300 segments after CLM (before any 2310 NM1).</summary>
        bool ClaimSeg(string id, string[] s)
        {
            var ci = claim as ClaimI;
            var cp = claim as ClaimP;
            switch (id)
            {
                case "DTP":
                    string q = E(s, 1), f = E(s, 2);
                    Range(f, E(s, 3), out DateTime? from, out DateTime? to);
                    if (q == "096") { claim.DischargedDateTimeFormat = f; claim.DischargedDateTime = from; }
                    else if (q == "435") { claim.AdmissionDateTimeFormat = f; claim.AdmissionDateTime = from; }
                    else if (q == "050") claim.RepricerDate = from;
                    else if (q == "434" && ci != null) { ci.StatementBeginDate = from; ci.StatementEndDate = to ?? from; }
                    else claim.DTPs.Add(Seg<DTP>(s));
                    return true;
                case "CL1":
                    if (ci == null) return false;
                    Fill(ci, s, "AdmissionTypeCode", "AdmissionSourceCode", "PatientStatusCode");
                    return true;
                case "PWK": claim.PWKs.Add(Seg<PWK>(s)); return true;
                case "CN1": claim.CN1 = Seg<GenericSegment>(s); return true;
                case "AMT": if (E(s, 1) == "F5") claim.PatientAmountPaid = Dec(E(s, 2)); return true;
                case "REF":
                    if (E(s, 1) == "EA") claim.MedicalRecordNo = E(s, 2); else claim.REFs.Add(Seg<REF>(s));
                    return true;
                case "K3": claim.K3s.Add(Seg<K3>(s)); return true;
                case "NTE": claim.Notes.Codes.Add(new QuoteCode { Qualifier = E(s, 1), Code = E(s, 2) }); return true;
                case "CR1": case "CR2": if (cp == null) return false; Set(cp, id, Seg<GenericSegment>(s)); return true;
                case "CRC":
                    if (cp != null) cp.CRCs.Add(Seg<CRC>(s)); else ci.CRC = Seg<CRC>(s);
                    return true;
                case "HCP": claim.HCP = Seg<GenericSegment>(s); return true;
                case "HI":
                    for (int i = 1; i < s.Length; i++)
                        if (E(s, i) != null) claim.DiagCodes.Add(Diag(E(s, i)));
                    return true;
                case "CR3": case "CR4": case "CR5": case "CR6": case "CR7": case "CR8": case "DN1": case "DN2": case "HSD": case "QTY":
                    return true; // known 2300 segments without a member
            }
            return false;
        }

        /// <summary>One HI composite (C022).</summary>
        DiagCode Diag(string comp)
        {
            var d = new DiagCode { N = claim.DiagCodes.Count + 1, Qualifier = Part(comp, 1), Code = Part(comp, 2), Amount = Dec(Part(comp, 5)),
                Quantity = Dbl(Part(comp, 6)), VersionID = Part(comp, 7), IndustryCode = Part(comp, 8), YesNo = Part(comp, 9) };
            d.EdiDate.Format = Part(comp, 3);
            Range(d.EdiDate.Format, Part(comp, 4), out DateTime? from, out DateTime? to);
            d.EdiDate.Date = from; d.EdiDate.EndDate = to;
            return d;
        }

        /// <summary>2320 segments after SBR, then the 2330 parties.</summary>
        bool OtherSeg(string id, string[] s)
        {
            if (party != null) return PartySeg(id, s);
            switch (id)
            {
                case "CAS": os.Adjustments.AddRange(Cas(s)); return true;
                case "AMT":
                    string q = E(s, 1);
                    if (q == "D") os.PayerPaidAmount = Dec(E(s, 2));
                    else if (q == "A8") os.NonCoveredAmount = Dec(E(s, 2));
                    else if (q == "EAF") os.RemainingPatientLiability = Dec(E(s, 2));
                    return true;
                case "OI": Fill(os, s, null, null, "BenefitAssignCertificateIndicator", "PatientSignatureSourceCode", null, "ROICode"); return true;
                case "MIA": os.MIA = Seg<GenericSegment>(s); return true;
                case "MOA":
                    Fill(os, s, "OAReimbursementRate", "OAHCPCSPayableAmount", null, null, null, null, null, "OAEndStageRenalPayment", "OANonPayableProfessionalAmount");
                    string codes = string.Join(":", Enumerable.Range(3, 5).Select(i => E(s, i)).Where(x => x != null));
                    os.OAPaymentRemarkCodes = codes.Length == 0 ? null : codes;
                    return true;
            }
            return false;
        }

        /// <summary>2400 and 2410 segments after LX/SV1/SV2 (before any 2420 NM1).</summary>
        bool LineSeg(string id, string[] s)
        {
            var lp = line as ServiceLineP;
            switch (id)
            {
                case "DTP":
                    if (E(s, 1) != "472") { line.DTPs.Add(Seg<DTP>(s)); return true; }
                    line.ServiceDateFormat = E(s, 2);
                    Range(E(s, 2), E(s, 3), out line.ServiceDate, out line.ServiceEndDate);
                    return true;
                case "REF":
                    string q = E(s, 1);
                    if (line.Drug != null && (q == "XZ" || q == "VY")) line.Drug.PrescriptionNo = E(s, 2);
                    else if (q == "6R") line.LineItemControlNo = E(s, 2);
                    else if (q == "9B") line.RepricedLineItemRefNo = E(s, 2);
                    else if (q == "9D") line.AdjustedRepricedLineItemRefNo = E(s, 2);
                    else line.REFs.Add(Seg<REF>(s));
                    return true;
                case "PWK": line.PWKs.Add(Seg<PWK>(s)); return true;
                case "NTE": line.Notes.Codes.Add(new QuoteCode { Qualifier = E(s, 1), Code = E(s, 2) }); return true;
                case "HCP": line.HCP = Seg<GenericSegment>(s); return true;
                case "LIN": line.Drug = new Drug { NDC = E(s, 3) }; return true;
                case "CTP":
                    if (line.Drug == null) return false;
                    line.Drug.UnitCount = Dbl(E(s, 4)); line.Drug.UoM = C(s, 5, 1);
                    return true;
                case "AMT":
                    if (line is ServiceLineI li && E(s, 1) == "GT") li.ServiceTax = Dec(E(s, 2));
                    else if (line is ServiceLineI li2 && E(s, 1) == "N8") li2.FacilityTax = Dec(E(s, 2));
                    return true;
                case "CR1": case "CR3": case "CN1": case "PS1":
                    if (lp == null) return false;
                    Set(lp, id, Seg<GenericSegment>(s));
                    return true;
                case "CRC": if (lp == null) return false; lp.CRCs.Add(Seg<CRC>(s)); return true;
                case "QTY": if (lp == null) return false; lp.QTYs.Add(Seg<QTY>(s)); return true;
                case "MEA": if (lp == null) return false; lp.MEAs.Add(Seg<MEA>(s)); return true;
                case "K3": if (lp == null) return false; lp.K3s.Add(Seg<K3>(s)); return true;
            }
            return false;
        }

        /// <summary>2430 segments after SVD.</summary>
        bool LineAdjSeg(string id, string[] s)
        {
            switch (id)
            {
                case "CAS": adj.LineAdjustments.AddRange(Cas(s)); return true;
                case "DTP": if (E(s, 1) == "573") adj.AdjudicationPaymentDate = Date(E(s, 3)); return true;
                case "AMT": if (E(s, 1) == "EAF") adj.RemainingPatientAmount = Dec(E(s, 2)); return true;
            }
            return false;
        }
        #endregion
    }
}
