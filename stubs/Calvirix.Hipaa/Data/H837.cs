// Stand-in for the maker's X12 translator (837 claim object model), written for this project from
// its callers in src/App and the X12 005010X222/X223 implementation guides.
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.H837
{
    /// <summary>
    /// One 837 transaction set. Its simple-typed properties are the Edi837 columns filled from
    /// ST and BHT; the rest are fields or objects.
    /// </summary>
    public class C837
    {
        /// <summary>ST01.</summary>
        public string TSIdCode { get; set; }
        /// <summary>ST02.</summary>
        public string TSControlNo { get; set; }
        /// <summary>ST03, else GS08.</summary>
        public string TSConventionReference { get; set; }
        /// <summary>SE01.</summary>
        public int TSSegmentCount;
        /// <summary>BHT01.</summary>
        public string StructureCode { get; set; }
        /// <summary>BHT02.</summary>
        public string PurposeCode { get; set; }
        /// <summary>BHT03.</summary>
        public string BatchReferenceNo { get; set; }
        /// <summary>BHT04 + BHT05.</summary>
        public DateTime? BatchDateTime { get; set; }
        /// <summary>BHT06.</summary>
        public string TypeCode { get; set; }
        /// <summary>1000A NM1*41 with its PER.</summary>
        public USProvider Submitter;
        /// <summary>1000B NM1*40.</summary>
        public USProvider Receiver;
        /// <summary>HL*20 loops.</summary>
        public List<BillingProvider> BillingProviders = new List<BillingProvider>();
    }

    /// <summary>2000A/2010A: the billing provider, pay-to address and pay-to plan.</summary>
    public class BillingProvider
    {
        public USProvider Provider = new USProvider();
        public USProvider PayTo;
        public USProvider PayToPlan;
        public List<Subscriber> Subscribers = new List<Subscriber>();
    }

    /// <summary>2000B: SBR, the subscriber (2010BA), the payer (2010BB) and the patients.</summary>
    public class Subscriber
    {
        public string PayerResponsibilityCode, PatientRelationCode, GroupPolicyNumber, GroupPolicyName,
            InsuranceType, ClaimFilingCode, CasualtyClaimNo;
        public Contact CasualtyClaimContact;
        public USPerson Person;
        public USPayer Payer;
        /// <summary>
        /// HL*23 patients; when the subscriber is the patient, one Patient built from the
        /// subscriber (RelationshipCode "18") holds the claims.
        /// </summary>
        public List<Patient> Patients = new List<Patient>();
    }

    /// <summary>2000C/2010CA (or the subscriber as patient): PAT, the person and the claims.</summary>
    public class Patient
    {
        public string RelationshipCode, Pregnant, CasualtyClaimNo;
        public DateTime? DOD;
        public double? Weight;
        public Contact CasualtyClaimContact;
        public USPerson Person;
        public List<Claim> Claims = new List<Claim>();
    }

    /// <summary>2300: the claim (CLM) and what the professional and institutional guides share.</summary>
    public abstract class Claim
    {
        public string PatientControlNo, FacilityCode, FacilityCodeQualifier, ClaimFrequency, ProviderSignature,
            ProviderAcceptAssigment, BenefitAssignment, ROI, PatientSignature, RelatedCauseCode1, RelatedCauseCode2,
            RelatedCauseCode3, AutoAccidentStateCode, AutoAccidentState, AutoAccidentCountryCode, SpecialProgram,
            DelayReason, MedicalRecordNo, DischargedDateTimeFormat, AdmissionDateTimeFormat;
        public decimal? TotalCharge, PatientAmountPaid;
        public DateTime? DischargedDateTime, AdmissionDateTime, RepricerDate;
        /// <summary>Segments of the claim not mapped to a member above (typed: DTP, REF ... instances).</summary>
        public List<GenericSegment> DTPs = new List<GenericSegment>();
        public List<GenericSegment> PWKs = new List<GenericSegment>();
        public List<GenericSegment> REFs = new List<GenericSegment>();
        public List<GenericSegment> K3s = new List<GenericSegment>();
        public GenericSegment CN1, HCP;
        /// <summary>NTE notes.</summary>
        public QuoteCodes Notes = new QuoteCodes();
        /// <summary>HI composites in order.</summary>
        public List<DiagCode> DiagCodes = new List<DiagCode>();
        /// <summary>2320 loops.</summary>
        public List<OtherSubscriber> OtherSubscribers = new List<OtherSubscriber>();
        /// <summary>2400 loops.</summary>
        public List<ServiceLine> ServiceLines = new List<ServiceLine>();
    }

    /// <summary>A professional (837P) claim with its 2310 providers.</summary>
    public class ClaimP : Claim
    {
        public USProvider ReferringProvider, ReferringPrimaryCare, RenderingProvider, ServiceFacility,
            SupervisingProvider, AmbulancePickUpLocation, AmbulanceDropOffLocation;
        public GenericSegment CR1, CR2;
        public List<GenericSegment> CRCs = new List<GenericSegment>();
    }

    /// <summary>An institutional (837I) claim with CL1, the statement dates and its 2310 providers.</summary>
    public class ClaimI : Claim
    {
        public string AdmissionTypeCode, AdmissionSourceCode, PatientStatusCode;
        public DateTime? StatementBeginDate, StatementEndDate;
        public USProvider AttendingProvider, OperatingPhysician, OtherOperatingPhysician, RenderingProvider,
            ServiceFacility, ReferringProvider;
        public GenericSegment CRC;
    }

    /// <summary>
    /// 2320/2330: another payer of the claim. Its simple-typed properties are the
    /// OtherSubscribers columns; everything else is a field.
    /// </summary>
    public class OtherSubscriber
    {
        /// <summary>SBR01.</summary>
        public string PayerSequenceNo { get; set; }
        /// <summary>SBR02.</summary>
        public string RelationshipCode { get; set; }
        /// <summary>SBR03.</summary>
        public string GroupPolicyNumber { get; set; }
        /// <summary>SBR04.</summary>
        public string InsuredGroupName { get; set; }
        /// <summary>SBR05.</summary>
        public string InsuranceType { get; set; }
        /// <summary>SBR09.</summary>
        public string ClaimFilingCode { get; set; }
        /// <summary>2330B REF*G1.</summary>
        public string PriorAuthorizationNo { get; set; }
        /// <summary>2330B REF*F8.</summary>
        public string PayerControlNo { get; set; }
        /// <summary>AMT*D.</summary>
        public decimal? PayerPaidAmount { get; set; }
        /// <summary>AMT*A8.</summary>
        public decimal? NonCoveredAmount { get; set; }
        /// <summary>AMT*EAF.</summary>
        public decimal? RemainingPatientLiability { get; set; }
        /// <summary>OI03.</summary>
        public string BenefitAssignCertificateIndicator { get; set; }
        /// <summary>OI04.</summary>
        public string PatientSignatureSourceCode { get; set; }
        /// <summary>OI06.</summary>
        public string ROICode { get; set; }
        /// <summary>MOA01.</summary>
        public decimal? OAReimbursementRate { get; set; }
        /// <summary>MOA02.</summary>
        public decimal? OAHCPCSPayableAmount { get; set; }
        /// <summary>MOA03..MOA07 joined by ':'.</summary>
        public string OAPaymentRemarkCodes { get; set; }
        /// <summary>MOA08.</summary>
        public decimal? OAEndStageRenalPayment { get; set; }
        /// <summary>MOA09.</summary>
        public decimal? OANonPayableProfessionalAmount { get; set; }

        public List<PmtAdjustment> Adjustments = new List<PmtAdjustment>();
        public GenericSegment MIA;
        /// <summary>2330A NM1*IL.</summary>
        public USPerson OtherSubscriberPerson;
        /// <summary>2330B NM1*PR.</summary>
        public USPayer OtherPayer;
        public USProvider OtherPayerReferringProvider, OtherPayerReferringPrimaryCareProvider, OtherPayerRenderingProvider,
            OtherPayerServiceFacility, OtherPayerSupervisingProvider, OtherPayerBillingProvider, OtherPayerAttendingProvider,
            OtherPayerOperatingProvider, OtherPayerOtherOperatingProvider;
    }

    /// <summary>2410: drug identification.</summary>
    public class Drug
    {
        /// <summary>LIN03.</summary>
        public string NDC;
        /// <summary>CTP04.</summary>
        public double? UnitCount;
        /// <summary>CTP05-1.</summary>
        public string UoM;
        /// <summary>REF*XZ (or VY).</summary>
        public string PrescriptionNo;
    }

    /// <summary>2400: a service line (LX and SV1/SV2) and what both guides share.</summary>
    public abstract class ServiceLine
    {
        public int LineNumber;
        public string NUBC, UnitCode, ServiceDateFormat, LineItemControlNo, RepricedLineItemRefNo, AdjustedRepricedLineItemRefNo;
        /// <summary>SV101 / SV202; null when absent.</summary>
        public ProcedureCode ProcedureCode;
        public decimal? Charged, ChargedNotCovered;
        public double? Quantity;
        public DateTime? ServiceDate, ServiceEndDate;
        public Drug Drug;
        public List<GenericSegment> PWKs = new List<GenericSegment>();
        public List<GenericSegment> DTPs = new List<GenericSegment>();
        public List<GenericSegment> REFs = new List<GenericSegment>();
        public QuoteCodes Notes = new QuoteCodes();
        public GenericSegment HCP;
        /// <summary>2430 loops.</summary>
        public List<LineAdjudication> LineAdjudications = new List<LineAdjudication>();
    }

    /// <summary>A professional service line with its 2420 providers.</summary>
    public class ServiceLineP : ServiceLine
    {
        public USProvider RenderingProvider, PurchasedServiceProvider, ServiceFacility, SupervisingProvider, OrderingProvider,
            ReferringProvider, ReferringPrimaryCare, AmbulancePickUpLocation, AmbulanceDropOffLocation;
        public GenericSegment CR1, CR3, CN1, PS1;
        public List<GenericSegment> CRCs = new List<GenericSegment>();
        public List<GenericSegment> QTYs = new List<GenericSegment>();
        public List<GenericSegment> MEAs = new List<GenericSegment>();
        public List<GenericSegment> K3s = new List<GenericSegment>();
    }

    /// <summary>An institutional service line with its 2420 providers and taxes.</summary>
    public class ServiceLineI : ServiceLine
    {
        public USProvider OperatingPhysician, OtherOperatingPhysician, RenderingProvider, ReferringProvider;
        /// <summary>AMT*GT and AMT*N8.</summary>
        public decimal? ServiceTax, FacilityTax;
    }

    /// <summary>2430: another payer's adjudication of a line (SVD, CAS, DTP*573, AMT*EAF).</summary>
    public class LineAdjudication
    {
        public string OtherPayerID, NUBC;
        public decimal? PaidAmount, RemainingPatientAmount;
        /// <summary>SVD03; never null.</summary>
        public ProcedureCode ProcedureCode = new ProcedureCode();
        public double? Quantity;
        public int? BundledLineNo;
        public DateTime? AdjudicationPaymentDate;
        public List<PmtAdjustment> LineAdjustments = new List<PmtAdjustment>();
    }
}
