// Stand-in for the maker's X12 translator (interchange envelopes), written for this project from
// its callers and the X12 envelope syntax (ISA/IEA, GS/GE, ST/SE).
using System.Collections.Generic;

namespace Calvirix.Edi.Bin
{
    /// <summary>The implementation guide of a transaction set, from ST03 or GS08.</summary>
    public enum HIPAA_STD { Unknown, C837X222, C837X223, C837X224, C837X291, C835X221, C835X091 }

    /// <summary>
    /// An interchange: ISA01..ISA16 as strings and its functional groups. Its simple-typed
    /// properties are only these strings (the App reflects them into EdiIsa).
    /// </summary>
    public class ISA
    {
        public string AuthorInfoQualifier { get; set; }
        public string AuthorInfo { get; set; }
        public string SecurityInfoQualifier { get; set; }
        public string SecurityInfo { get; set; }
        public string SenderQualifier { get; set; }
        public string Sender { get; set; }
        public string ReceiverQualifier { get; set; }
        public string Receiver { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string Standard { get; set; }
        public string Version { get; set; }
        public string ControlNumber { get; set; }
        public string AckRequired { get; set; }
        public string Usage { get; set; }
        /// <summary>The character after "ISA".</summary>
        public string DataElementSeparator { get; set; }
        /// <summary>ISA16.</summary>
        public string ComponentSeparator { get; set; }
        public List<GS> Groups { get; } = new List<GS>();
    }

    /// <summary>A functional group: GS01..GS08 as strings and its transaction sets.</summary>
    public class GS
    {
        public string FunctionalIdCode { get; set; }
        public string SenderCode { get; set; }
        public string ReceiverCode { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string ControlNumber { get; set; }
        public string ResponsibleAgency { get; set; }
        public string Version { get; set; }
        public List<CST> TransactionSets { get; } = new List<CST>();
    }

    /// <summary>One transaction set (ST..SE) and what the reader made of it.</summary>
    public class CST
    {
        /// <summary>ST02.</summary>
        public string ControlNumber { get; set; }
        public HIPAA_STD Standard { get; set; }
        /// <summary>A C837 or C835; null for other transaction sets.</summary>
        public object HipaaData { get; set; }
        /// <summary>
        /// Position (ST = 1) of the first segment the reader could not place, or of SE when SE01
        /// does not count the set; -1 when the set read cleanly.
        /// </summary>
        public int InvalidSegmentPosition { get; set; } = -1;
    }
}
