/*
 * Builds fixed column lists for data grids, one static method per table: providers, subscribers,
 * patients, claims, the SLTableGrid rows and the DiagCodeTableGrid rows. Each call allocates a
 * fresh list in a fixed order and the class keeps no state, so the methods can be called in any
 * order and a caller can change its list without affecting anyone else's. A column gets a field
 * name, optionally a caption, and then either a third string or a LinkedLabel type paired with the
 * kind of record its ID field refers to.
 */
using Calvirix.Hipaa.App.SqlUtil;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.ClaimAnalytics
{
    /// <summary>
    /// The class declares no fields or instance members, and every method is a static factory. It
    /// has no access modifier, so it is internal and only this assembly can use it.
    /// </summary>
    class GridColumns
    {
        /// <summary>
        /// Returns 14 columns. The two linked columns, PayToID and PayToPlanID, use the Provider
        /// link type, so a provider row can point to other provider rows.
        /// </summary>
        internal static List<DbGridColumn> ProviderTableGrid()
        {
            // Columns built with only a field name, such as NPI or City, pass no separate caption.
            // Where a caption is wanted it must be given as the second argument, as "Tax ID" is
            // for TIN.
            return new List<DbGridColumn>
            {
                new DbGridColumn("LastName", "Last Name"),
                new DbGridColumn("FirstName", "First Name"),
                new DbGridColumn("NPI"),
                new DbGridColumn("Address"),
                new DbGridColumn("Address2"),
                new DbGridColumn("City"),
                new DbGridColumn("State"),
                new DbGridColumn("Zip"),
                new DbGridColumn("TIN", "Tax ID"),
                new DbGridColumn("TaxonomyCode"),
                new DbGridColumn("Contact"),
                new DbGridColumn("PayToID", "Pay To", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("PayToPlanID", "Pay To Plan", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("Created", "Created On")
            };
        }

        /// <summary>
        /// Returns 21 columns. Of all these lists, only this one uses the Payer link type, on
        /// PayerID. BillingProviderID links to Provider.
        /// </summary>
        internal static List<DbGridColumn> SubscriberTableGrid()
        {
            // The leading name and address block, with MiddleName captioned "Initial", is the same
            // as in PatientTableGrid. If those shared columns change, both lists need editing to
            // stay matched.
            return new List<DbGridColumn>
            {
                new DbGridColumn("LastName", "Last Name"),
                new DbGridColumn("FirstName", "First Name"),
                new DbGridColumn("MiddleName", "Initial"),
                new DbGridColumn("Address"),
                new DbGridColumn("Address2"),
                new DbGridColumn("City"),
                new DbGridColumn("State"),
                new DbGridColumn("Zip"),
                new DbGridColumn("Gender", "Sex"),
                new DbGridColumn("DOB"),
                new DbGridColumn("PatientRelationCode", "Relation"),
                new DbGridColumn("PayerResponsibilityCode", "Payer Resp"),
                new DbGridColumn("GroupPolicyName", "Group Policy"),
                new DbGridColumn("GroupPolicyNumber", "Group #"),
                new DbGridColumn("InsuranceType", "Ins type"),
                new DbGridColumn("ClaimFilingCode", "Filing code"),
                new DbGridColumn("CasualtyClaimNo", "Casualty Claim"),
                new DbGridColumn("CasualtyClaimContact", "Casualty Contact"),
                new DbGridColumn("PayerID", "Payer", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Payer),
                new DbGridColumn("BillingProviderID","Billing Provider", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("Created", "Created On")
            };
        }

        /// <summary>
        /// Returns 18 columns. SubscriberID links through the Person type and not through a
        /// separate subscriber type. That is the same type ClaimTableGrid uses for PatientID, so
        /// subscribers and patients are resolved as the same kind of linked record.
        /// </summary>
        internal static List<DbGridColumn> PatientTableGrid()
        {
            // DOD, Weight and Pregnant appear only in this list. The rest of its plain columns
            // repeat the subscriber list's names and captions.
            return new List<DbGridColumn>
            {
                new DbGridColumn("LastName", "Last Name"),
                new DbGridColumn("FirstName", "First Name"),
                new DbGridColumn("MiddleName", "Initial"),
                new DbGridColumn("Address"),
                new DbGridColumn("Address2"),
                new DbGridColumn("City"),
                new DbGridColumn("State"),
                new DbGridColumn("Zip"),
                new DbGridColumn("Gender", "Sex"),
                new DbGridColumn("DOB"),
                new DbGridColumn("DOD"),
                new DbGridColumn("RelationshipCode", "Relation"),
                new DbGridColumn("Weight"),
                new DbGridColumn("Pregnant"),
                new DbGridColumn("CasualtyClaimNo", "Casualty Claim"),
                new DbGridColumn("CasualtyClaimContact", "Casualty Contact"),
                new DbGridColumn("SubscriberID", "Subscriber", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Person),
                new DbGridColumn("Created", "Created On")
            };
        }

        /// <summary>
        /// Returns 22 columns, 11 of them linked. PatientID links to Person and is placed first,
        /// ahead of the claim number. The other ten link to Provider, including the facility and
        /// ambulance location IDs.
        /// </summary>
        internal static List<DbGridColumn> ClaimTableGrid()
        {
            // TotalCharge and PatientPaid pass "C" as a third string. In every list this form
            // appears only on money-valued fields, so any new amount column should follow the same
            // pattern.
            return new List<DbGridColumn>
            {
                new DbGridColumn("PatientID", "Patient", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Person),
                new DbGridColumn("PatientControlNo", "Claim Number"),
                new DbGridColumn("TotalCharge", "Total Amount", "C"),
                new DbGridColumn("PatientPaid", "Patient Paid", "C"),
                new DbGridColumn("FacilityCode", "Facility Code"),
                new DbGridColumn("ClaimFrequency", "Claim Frequency"),
                new DbGridColumn("ProviderSignature", "Provider Sig"),
                new DbGridColumn("ProviderAcceptAssigment", "Provider Accept Assigment"),
                new DbGridColumn("BenefitAssignment", "Benefit Assignment"),
                new DbGridColumn("ROI"),
                new DbGridColumn("PatientSignature", "Patient Sig"),
                new DbGridColumn("ReferringProviderID", "Referring Provider", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("ReferringPrimaryCareID", "Referring Primary Care", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("RenderingProviderID", "Rendering", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("ServiceFacilityID", "Service Facility", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("SupervisingProviderID", "Supervising", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("AmbulancePickupLocationID", "Ambulance Pickup", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("AmbulanceDropoffLocationID", "Ambulance Dropoff", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("AttendingProviderID", "Attending", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("OperatingPhysicianID", "Operating Physician", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("OtherOperatingPhysicianID", "Other Operating Phy", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("Created", "Created On")
            };
        }

        /// <summary>
        /// Returns 27 columns: 16 plain ones and then 11 Provider-linked ones. Unlike the provider,
        /// subscriber, patient and claim lists, it has no Created column.
        /// </summary>
        internal static List<DbGridColumn> SLTableGrid()
        {
            // Several linked field names repeat those in ClaimTableGrid, with different captions.
            // For example, RenderingProviderID is "Rendering Provider" here but "Rendering" there,
            // so editing a caption in one list does not change the other. Charge passes a caption
            // identical to its field name so it can use the overload that takes the "C" string.
            return new List<DbGridColumn>
            {
                new DbGridColumn("LineNumber", "Line #"),
                new DbGridColumn("Charge","Charge", "C"),
                new DbGridColumn("NonCoveredCharge", "Not Covered", "C"),
                new DbGridColumn("ProcedureCodeQualifier", "Qualifier"),
                new DbGridColumn("ProcedureCode", "Proc. Code"),
                new DbGridColumn("ProcedureCodeModifiers","Modifiers"),
                new DbGridColumn("UoMCode","UoM"),
                new DbGridColumn("ServiceUnitCount","Count"),
                new DbGridColumn("ServiceDate","Service Date"),
                new DbGridColumn("ServiceEndDate","End Date"),
                new DbGridColumn("NUBC"),
                new DbGridColumn("LineItemControlNo", "Line Control #"),
                new DbGridColumn("NDC"),
                new DbGridColumn("DrugUOM", "Drug UoM"),
                new DbGridColumn("DrugUnitCount", "Drug Count"),
                new DbGridColumn("PrescriptionNo","Prescription"),
                new DbGridColumn("RenderingProviderID", "Rendering Provider", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("PurchasedServiceProviderID", "Purchased Svc", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("ServiceFacilityID", "Service Facility", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("SupervisingProviderID", "Supervising", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("OrderingProviderID", "Ordering", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("ReferringProviderID", "Referring", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("ReferringPrimaryCareID", "Referring PrimaryCare", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("AmbulancePickupLocationID", "Ambulance Pickup", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("AmbulanceDropoffLocationID", "Ambulance Dropoff", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("OperatingPhysicianID", "Operating Phy", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider),
                new DbGridColumn("OtherOperatingPhysicianID", "Other Operating Phy", DbGridColumnType.LinkedLabel, DbGridLinkedColumnType.Provider)
            };
        }

        /// <summary>
        /// Returns 10 columns with no linked columns and no Created column. Five of them (Nth,
        /// Qualifier, Code, Quantity and Version) are built from the field name alone.
        /// </summary>
        internal static List<DbGridColumn> DiagCodeTableGrid()
        {
            // Amount is the only column here that takes the "C" string. YesNo is given the caption
            // "Resp Y/N" instead of its raw field name.
            return new List<DbGridColumn>
            {
                new DbGridColumn("Nth"),
                new DbGridColumn("Qualifier"),
                new DbGridColumn("Code"),
                new DbGridColumn("FromDate", "From"),
                new DbGridColumn("ToDate", "To"),
                new DbGridColumn("Amount", "Amount", "C"),
                new DbGridColumn("Quantity"),
                new DbGridColumn("Version"),
                new DbGridColumn("IndustryCode", "Industry Code"),
                new DbGridColumn("YesNo", "Resp Y/N")
            };
        }

    }
}
