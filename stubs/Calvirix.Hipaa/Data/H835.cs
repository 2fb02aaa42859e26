// Stand-in for the maker's X12 translator (835 remittance object model), written for this project
// from its callers in src/App and the X12 005010X221 (and 004010X091) implementation guides.
// The simple-typed public properties of each class are exactly the columns of its table in
// Db835TableDefs (the App reflects them); members the App adds by hand are fields or objects.
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.H835
{
    /// <summary>One 835 transaction set (table Edi835).</summary>
    public class C835
    {
        public string TSIdCode { get; set; }
        public string TSControlNo { get; set; }
        /// <summary>ST03, else GS08.</summary>
        public string TSConventionReference { get; set; }
        /// <summary>SE01.</summary>
        public int TSSegmentCount;

        // BPR01..BPR16
        public string TxnHandlingCode { get; set; }
        public decimal? PaymentAmount { get; set; }
        public string CreditDebitCode { get; set; }
        public string PaymentMethodCode { get; set; }
        public string PaymentFormatCode { get; set; }
        public string PayerDFINumberQualifier { get; set; }
        public string PayerDFINumber { get; set; }
        public string PayerAccountNumberQualifier { get; set; }
        public string PayerAccountNumber { get; set; }
        public string OriginatingCompanyID { get; set; }
        public string OriginatingCompanySupplementalCode { get; set; }
        public string PayeeDFINumberQualifier { get; set; }
        public string PayeeDFINumber { get; set; }
        public string PayeeAccountNumberQualifier { get; set; }
        public string PayeeAccountNumber { get; set; }
        public DateTime? PaymentDate { get; set; }
        // TRN01..TRN04
        public string TraceTypeCode { get; set; }
        public string CheckOrEftNo { get; set; }
        public string PayerEIN { get; set; }
        public string PayerSupplementalID { get; set; }
        /// <summary>REF*EV.</summary>
        public string ReceiverID { get; set; }
        /// <summary>REF*F2.</summary>
        public string VersionID { get; set; }
        /// <summary>DTM*405.</summary>
        public DateTime? ProductionDate { get; set; }

        /// <summary>1000A N1*PR.</summary>
        public USPayer Payer;
        /// <summary>1000B N1*PE.</summary>
        public Payee Payee;
        /// <summary>LX groups (claims without LX make one group).</summary>
        public List<ClaimPmtGroup> ClaimPmtGroups = new List<ClaimPmtGroup>();
        /// <summary>PLB segments.</summary>
        public List<ProviderLevelAdjustment> ProviderLevelAdjustments = new List<ProviderLevelAdjustment>();
    }

    /// <summary>1000B: the payee provider and its RDM remittance delivery (table Payees).</summary>
    public class Payee
    {
        /// <summary>N1*PE, N3, N4, REF (REF*TJ the tax ID).</summary>
        public USProvider Provider = new USProvider();
        /// <summary>RDM01.</summary>
        public string DeliveryMethod { get; set; }
        /// <summary>RDM02.</summary>
        public string DeliveryName { get; set; }
        /// <summary>RDM03.</summary>
        public string DeliveryNumber { get; set; }
    }

    /// <summary>2000: LX header number with TS3/TS2 totals (table ClaimPmtGroups).</summary>
    public class ClaimPmtGroup
    {
        /// <summary>LX01; null for claims without LX.</summary>
        public int? LineNumber;
        public bool TS3Present { get; set; }
        public string ProviderID { get; set; }
        public string FacilityTypeCode { get; set; }
        public string FiscalPeriod { get; set; }
        public decimal? TotalClaimCount { get; set; }
        public decimal? TotalClaimCharge { get; set; }
        public decimal? TotalMSPPayerAmount { get; set; }
        public decimal? TotalNonLabChargeAmount { get; set; }
        public decimal? TotalHCPCSReportedChargeAmount { get; set; }
        public decimal? TotalHCPCSPayableAmount { get; set; }
        public decimal? TotalProfessionalComponentAmount { get; set; }
        public decimal? TotalMSPPatientLiabilityNetAmount { get; set; }
        public decimal? TotalPatientReimbursementAmount { get; set; }
        public string TotalPIPClaimCount { get; set; }
        public decimal? TotalPIPAdjustmentAmount { get; set; }
        public bool TS2Present { get; set; }
        public decimal? TS201 { get; set; }
        public decimal? TS202 { get; set; }
        public decimal? TS203 { get; set; }
        public decimal? TS204 { get; set; }
        public decimal? TS205 { get; set; }
        public decimal? TS206 { get; set; }
        public decimal? TS207 { get; set; }
        public decimal? TS208 { get; set; }
        public decimal? TS209 { get; set; }
        public decimal? TS210 { get; set; }
        public decimal? TS211 { get; set; }
        public decimal? TS212 { get; set; }
        public decimal? TS213 { get; set; }
        public decimal? TS214 { get; set; }
        public decimal? TS215 { get; set; }
        public decimal? TS216 { get; set; }
        public decimal? TS217 { get; set; }
        public decimal? TS218 { get; set; }
        public decimal? TS219 { get; set; }
        public List<ClaimPmt> ClaimPmts = new List<ClaimPmt>();
    }

    /// <summary>2100: one claim payment, CLP with its names, dates, amounts, MIA/MOA (table ClaimPmts).</summary>
    public class ClaimPmt
    {
        // CLP01..CLP09, CLP11..CLP13
        public string PatientControlNo { get; set; }
        public string ClaimStatusCode { get; set; }
        public decimal? ChargeAmount { get; set; }
        public decimal? PaymentAmount { get; set; }
        public decimal? PatientResponsibleAmount { get; set; }
        public string FilingCode { get; set; }
        public string PayerClaimControlNumber { get; set; }
        public string FacilityTypeCode { get; set; }
        public string FrequencyCode { get; set; }
        public string DRGCode { get; set; }
        public decimal? DRGWeight { get; set; }
        public decimal? DischargeFraction { get; set; }
        /// <summary>AMT*AU.</summary>
        public decimal? AllowedAmount { get; set; }
        /// <summary>Remark codes of MIA05, MIA20..24 and MOA03..07, joined by ':'.</summary>
        public string RemarkCodes { get; set; }
        /// <summary>DTM*232 (or 050/036 start).</summary>
        public DateTime? ServiceStartDate { get; set; }
        /// <summary>DTM*233.</summary>
        public DateTime? ServiceEndDate { get; set; }
        /// <summary>PER contacts, ';'-joined.</summary>
        public string Contacts { get; set; }
        // MIA (inpatient adjudication)
        public decimal? CoveredDayOrVisitCount { get; set; }
        public decimal? PPSOutlierAmt { get; set; }
        public decimal? LifetimePsychiatricDayCount { get; set; }
        public decimal? DRGAmt { get; set; }
        public decimal? ClaimDisproportionalShareAmt { get; set; }
        public decimal? MSPPassThruAmt { get; set; }
        public decimal? PPSCapitalAmt { get; set; }
        public decimal? PPSDRG_FederalCapitalAmt { get; set; }
        public decimal? PPSDRG_HospitalCapitalAmt { get; set; }
        public decimal? PPSDRG_DisproportioanlCapitalAmt { get; set; }
        public decimal? OldCapitalAmt { get; set; }
        public decimal? PPSCapitalIMEAmt { get; set; }
        public decimal? PPSHospitalDRGAmt { get; set; }
        public decimal? CostReportDayCount { get; set; }
        public decimal? PPSFederalDRGAmt { get; set; }
        public decimal? PPSCapitalOutlierAmt { get; set; }
        public decimal? PPSIndirectTeachingAmt { get; set; }
        public decimal? InNonPayableProfessionalAmt { get; set; }
        public decimal? PPSCapitalExceptionAmt { get; set; }
        // MOA (outpatient adjudication)
        public decimal? ReimburseRate { get; set; }
        public decimal? HcpcsPayableAmt { get; set; }
        public decimal? EsrdPaymentAmt { get; set; }
        public decimal? OutNonPayableProfessionalAmt { get; set; }

        /// <summary>NM1*QC, *IL, *74, *82, *TT, *PR, *GB; null when absent.</summary>
        public USName PatientName, InsuredName, CorrectedPatientOrInsuredName, ProviderName, CrossoverCarrierName,
            CorrectedPriorityPayerName, OtherSubscriberName;
        /// <summary>Claim CAS.</summary>
        public List<PmtAdjustment> Adjustments = new List<PmtAdjustment>();
        /// <summary>Segments of the claim not mapped to a member above (typed: DTP, REF ... instances).</summary>
        public List<GenericSegment> REFs = new List<GenericSegment>();
        public List<GenericSegment> DTMs = new List<GenericSegment>();
        public List<GenericSegment> AMTs = new List<GenericSegment>();
        public List<GenericSegment> QTYs = new List<GenericSegment>();
        public List<ServiceLinePmt> ServiceLinePmts = new List<ServiceLinePmt>();
    }

    /// <summary>2110: one service line payment, SVC with dates, amounts, CAS and LQ (table ServiceLinePmts).</summary>
    public class ServiceLinePmt
    {
        /// <summary>SVC02.</summary>
        public decimal? ChargedAmount { get; set; }
        /// <summary>SVC03.</summary>
        public decimal? PaymentAmount { get; set; }
        /// <summary>SVC04.</summary>
        public string NubcRevenueCode { get; set; }
        /// <summary>SVC05.</summary>
        public decimal? PaidUoS { get; set; }
        /// <summary>SVC07.</summary>
        public decimal? OriginalUoS { get; set; }
        /// <summary>DTM*472 or 150.</summary>
        public DateTime? ServiceStartDate { get; set; }
        /// <summary>DTM*472 or 151.</summary>
        public DateTime? ServiceEndDate { get; set; }
        /// <summary>REF*6R.</summary>
        public string LineControlNo { get; set; }
        /// <summary>AMT*B6.</summary>
        public decimal? AllowedAmount { get; set; }

        /// <summary>SVC01; never null.</summary>
        public ProcedureCode AdjudicatedPC = new ProcedureCode();
        /// <summary>SVC06; never null (empty when absent).</summary>
        public ProcedureCode OriginalPC = new ProcedureCode();
        /// <summary>LQ segments; never null.</summary>
        public QuoteCodes RemarkCodes = new QuoteCodes();
        public List<PmtAdjustment> Adjustments = new List<PmtAdjustment>();
        public List<GenericSegment> REFs = new List<GenericSegment>();
        public List<GenericSegment> AMTs = new List<GenericSegment>();
        public List<GenericSegment> QTYs = new List<GenericSegment>();
    }

    /// <summary>PLB: provider-level adjustments of one provider and fiscal period.</summary>
    public class ProviderLevelAdjustment
    {
        /// <summary>PLB01.</summary>
        public string ProviderNPI { get; set; }
        /// <summary>PLB02 (CCYYMMDD as sent).</summary>
        public string FiscalPeriod { get; set; }
        /// <summary>One per PLB03/04 ... PLB13/14 pair.</summary>
        public List<ProviderAdjustment> ProviderAdjustments = new List<ProviderAdjustment>();
    }

    /// <summary>One PLB adjustment: reason code and reference ID of the composite, and the amount.</summary>
    public class ProviderAdjustment
    {
        public string Reason { get; set; }
        public string AdjustmentID { get; set; }
        public decimal? Amount { get; set; }
    }
}
