// Stand-in for the maker's X12 translator (object model shared by 837 and 835), written for this
// project from its callers in src/App and the X12 005010 implementation guides.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.Data
{
    /// <summary>
    /// One X12 segment kept as it was read: DataElement[0] is the segment ID, then every element
    /// as a string (composites unsplit).
    /// </summary>
    public class GenericSegment
    {
        /// <summary>All elements, element 0 the segment ID.</summary>
        public List<string> DataElement { get; set; } = new List<string>();
        /// <summary>The component separator of the interchange (ISA16).</summary>
        public char? ComponentDeDelimiter { get; set; }

        /// <summary>The segment as X12 text with '*' between elements.</summary>
        public override string ToString() => string.Join("*", DataElement);
    }

    /// <summary>A qualifier and a code, as NM108/NM109 or REF01/REF02.</summary>
    public class IdCode
    {
        public string Qualifier { get; set; }
        public string Code { get; set; }
        public IdCode() { }
        public IdCode(string qualifier, string code) { Qualifier = qualifier; Code = code; }
        /// <summary>"Qualifier:Code".</summary>
        public override string ToString() => Qualifier + ":" + Code;
    }

    /// <summary>A list of qualified IDs (REF segments); ToString gives "Q:Code;Q:Code".</summary>
    public class IdCodeList : List<IdCode>
    {
        public override string ToString() => string.Join(";", this.Select(c => c.ToString()));
    }

    /// <summary>An entity name from NM1 (or N1 in the 835).</summary>
    public class USName
    {
        /// <summary>"NM1" or "N1".</summary>
        public string SegmentID { get; set; }
        /// <summary>NM101 / N101 entity identifier code, e.g. 85, IL, QC.</summary>
        public string EntityID { get; set; }
        /// <summary>NM102: 1 person, 2 non-person.</summary>
        public string EntityType { get; set; }
        public string Last { get; set; }
        public string First { get; set; }
        public string Middle { get; set; }
        public string Suffix { get; set; }
        /// <summary>NM108/NM109 (N103/N104); null when absent.</summary>
        public IdCode IdCode;

        /// <summary>"Last, First Middle Suffix" for a person, the name alone for an organisation.</summary>
        public override string ToString()
        {
            string rest = string.Join(" ", new[] { First, Middle, Suffix }.Where(s => !string.IsNullOrEmpty(s)));
            return rest.Length == 0 ? Last : Last + ", " + rest;
        }
    }

    /// <summary>A postal address from N3/N4.</summary>
    public class USAddress
    {
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }

    /// <summary>A PER contact: its name and its communication numbers.</summary>
    public class Contact
    {
        /// <summary>PER01 contact function code.</summary>
        public string FunctionCode { get; set; }
        /// <summary>PER02.</summary>
        public string Name { get; set; }
        /// <summary>PER03/04, 05/06, 07/08 pairs.</summary>
        public IdCodeList Numbers = new IdCodeList();
        /// <summary>"Name TE:5551234;EM:x@y".</summary>
        public override string ToString() => ((Name ?? "") + " " + Numbers).Trim();
    }

    /// <summary>A person: name, address, DMG and SSN.</summary>
    public class USPerson
    {
        public USName Name;
        /// <summary>N3/N4; empty when the loop has neither.</summary>
        public USAddress Address = new USAddress();
        /// <summary>DMG02.</summary>
        public DateTime? DOB { get; set; }
        /// <summary>DMG03 (F, M, U).</summary>
        public string Gender { get; set; }
        /// <summary>REF*SY.</summary>
        public string SSN { get; set; }
    }

    /// <summary>A provider (or submitter/receiver): name, address, IDs, taxonomy, contact.</summary>
    public class USProvider
    {
        public USName Name;
        public USAddress Address;
        /// <summary>REF*EI (or *SY, *TJ) tax ID; null when absent.</summary>
        public IdCode TaxID;
        /// <summary>The other REFs; null when there are none.</summary>
        public IdCodeList OtherIDs;
        /// <summary>PRV03.</summary>
        public string TaxonomyCode { get; set; }
        /// <summary>PER; null when absent.</summary>
        public Contact Contact;
    }

    /// <summary>A payer: name (with its payer ID), address and secondary IDs.</summary>
    public class USPayer
    {
        public USName Name;
        public USAddress Address;
        /// <summary>The REFs of the payer; null when there are none.</summary>
        public IdCodeList SecondaryIDs;
    }

    /// <summary>One CAS adjustment: the group code and one reason/amount/quantity triplet.</summary>
    public class PmtAdjustment
    {
        public string GroupCode { get; set; }
        public string ReasonCode { get; set; }
        public decimal? Amount { get; set; }
        public decimal? Quantity { get; set; }
    }

    /// <summary>A composite medical procedure identifier (SV101, SV202, SVC01, SVD03 ...).</summary>
    public class ProcedureCode
    {
        public string Qualifier { get; set; }
        public string Code { get; set; }
        public string Modifier1 { get; set; }
        public string Modifier2 { get; set; }
        public string Modifier3 { get; set; }
        public string Modifier4 { get; set; }
        /// <summary>The description component; "" when absent, never null.</summary>
        public string Description { get; set; } = "";

        /// <summary>The modifiers present, joined by ':' (e.g. "25:59"), or null when there are none.</summary>
        public string Modifiers2String()
        {
            string s = string.Join(":", new[] { Modifier1, Modifier2, Modifier3, Modifier4 }.Where(m => !string.IsNullOrEmpty(m)));
            return s.Length == 0 ? null : s;
        }
    }

    /// <summary>A qualified free-text or code value: NTE01/NTE02, LQ01/LQ02.</summary>
    public class QuoteCode
    {
        public string Qualifier { get; set; }
        public string Code { get; set; }
        /// <summary>"Qualifier:Code".</summary>
        public override string ToString() => Qualifier + ":" + Code;
    }

    /// <summary>A list of quote codes (notes, remark codes); ToString gives "Q:Code;Q:Code".</summary>
    public class QuoteCodes
    {
        public List<QuoteCode> Codes { get; } = new List<QuoteCode>();
        public override string ToString() => string.Join(";", Codes.Select(c => c.ToString()));
    }

    /// <summary>A date or date range with its format qualifier (D8, RD8, DT).</summary>
    public class EdiDate
    {
        public string Format { get; set; }
        public DateTime? Date { get; set; }
        public DateTime? EndDate { get; set; }
    }

    /// <summary>One HI composite: a diagnosis, procedure, value, occurrence or condition code.</summary>
    public class DiagCode
    {
        /// <summary>Position of the composite among the claim's HI composites, from 1.</summary>
        public int N { get; set; }
        public string Qualifier { get; set; }
        public string Code { get; set; }
        /// <summary>Components 3 and 4; never null.</summary>
        public EdiDate EdiDate = new EdiDate();
        public decimal? Amount { get; set; }
        public double? Quantity { get; set; }
        public string VersionID { get; set; }
        public string IndustryCode { get; set; }
        public string YesNo { get; set; }
    }
}

namespace Calvirix.Hipaa.Data.Segment
{
    // Typed segments: each keeps its elements as a GenericSegment does.
    public class DTP : GenericSegment { }
    public class DTM : GenericSegment { }
    public class REF : GenericSegment { }
    public class AMT : GenericSegment { }
    public class QTY : GenericSegment { }
    public class PWK : GenericSegment { }
    public class CRC : GenericSegment { }
    public class MEA : GenericSegment { }
    public class K3 : GenericSegment { }
}

namespace Calvirix.Hipaa.Data.Qualifier
{
    /// <summary>NM101 entity identifier codes the reader places.</summary>
    public static class EntityId
    {
        public const string Submitter = "41", Receiver = "40", BillingProvider = "85", PayTo = "87", PayToPlan = "PE",
            Subscriber = "IL", Payer = "PR", Patient = "QC", Payee = "PE";
    }
}
