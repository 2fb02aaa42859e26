// Stand-in for the maker's X12 translator (the reader), written for this project from the X12
// envelope syntax: separators from the ISA, ISA/IEA, GS/GE and ST/SE envelopes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Calvirix.Edi.Bin
{
    /// <summary>
    /// Reads X12 text into interchanges, groups and transaction sets; each 837 or 835 set is read
    /// into its object model (CST.HipaaData).
    /// </summary>
    public class EdiReader
    {
        /// <summary>Reads the X12 file at path.</summary>
        public static List<ISA> ReadFile(string path) => Read(File.ReadAllText(path));

        /// <summary>
        /// Reads every interchange of the text. Throws when the text holds no valid ISA. Each
        /// interchange takes its separators from its own ISA: the element separator is the
        /// character after "ISA", the component separator is ISA16 and the segment terminator is
        /// the character after ISA16; whitespace between segments is skipped.
        /// </summary>
        public static List<ISA> Read(string x12Text)
        {
            var result = new List<ISA>();
            int pos = x12Text == null ? -1 : x12Text.IndexOf("ISA", StringComparison.Ordinal);
            while (pos >= 0)
            {
                pos = ReadInterchange(x12Text, pos, result);
                pos = pos < x12Text.Length ? x12Text.IndexOf("ISA", pos, StringComparison.Ordinal) : -1;
            }
            if (result.Count == 0)
                throw new Exception("No valid ISA segment: the text is not an X12 interchange.");
            return result;
        }

        #region Interchange
        /// <summary>Reads one interchange starting at start; returns the position after its IEA (or the text's end).</summary>
        static int ReadInterchange(string text, int start, List<ISA> result)
        {
            if (text.Length < start + 4) throw new Exception("No valid ISA segment: the ISA is cut short.");
            char es = text[start + 3];
            int p = start + 3;
            for (int k = 1; k < 16; k++)
            {
                p = text.IndexOf(es, p + 1);
                if (p < 0) throw new Exception("No valid ISA segment: fewer than 16 elements.");
            }
            if (p + 2 >= text.Length) throw new Exception("No valid ISA segment: no segment terminator after ISA16.");
            char cs = text[p + 1], term = text[p + 2];
            if (char.IsLetterOrDigit(es) || char.IsLetterOrDigit(term) || es == cs || es == term)
                throw new Exception("No valid ISA segment: invalid separators.");

            ISA isa = null;
            GS gs = null;
            List<string[]> set = null;
            int pos = start;
            while (pos < text.Length)
            {
                int end = text.IndexOf(term, pos);
                if (end < 0) end = text.Length;
                int begin = pos;
                string raw = text.Substring(pos, end - pos).Trim('\r', '\n', ' ', '\t');
                pos = end + 1;
                if (raw.Length == 0) continue;
                string[] s = raw.Split(es);
                switch (s[0])
                {
                    case "ISA":
                        if (isa != null) return begin; // a new interchange without IEA
                        if (s.Length < 17) throw new Exception("No valid ISA segment: fewer than 16 elements.");
                        isa = NewIsa(s, es);
                        result.Add(isa);
                        break;
                    case "IEA":
                        if (set != null) CloseSet(set, gs, cs, false);
                        return pos;
                    case "GS":
                        gs = new GS
                        {
                            FunctionalIdCode = El(s, 1), SenderCode = El(s, 2), ReceiverCode = El(s, 3), Date = El(s, 4),
                            Time = El(s, 5), ControlNumber = El(s, 6), ResponsibleAgency = El(s, 7), Version = El(s, 8)
                        };
                        isa.Groups.Add(gs);
                        break;
                    case "GE":
                        if (set != null) CloseSet(set, gs, cs, false);
                        set = null; gs = null;
                        break;
                    case "ST":
                        if (set != null) CloseSet(set, gs, cs, false);
                        if (gs == null) { gs = new GS(); isa.Groups.Add(gs); }
                        set = new List<string[]> { s };
                        break;
                    case "SE":
                        if (set == null) break;
                        set.Add(s);
                        CloseSet(set, gs, cs, true);
                        set = null;
                        break;
                    default:
                        set?.Add(s); // segments outside a set (e.g. TA1) are not kept
                        break;
                }
            }
            if (set != null) CloseSet(set, gs, cs, false);
            return pos;
        }

        static ISA NewIsa(string[] s, char es)
        {
            return new ISA
            {
                AuthorInfoQualifier = El(s, 1), AuthorInfo = El(s, 2), SecurityInfoQualifier = El(s, 3), SecurityInfo = El(s, 4),
                SenderQualifier = El(s, 5), Sender = El(s, 6), ReceiverQualifier = El(s, 7), Receiver = El(s, 8),
                Date = El(s, 9), Time = El(s, 10), Standard = El(s, 11), Version = El(s, 12), ControlNumber = El(s, 13),
                AckRequired = El(s, 14), Usage = El(s, 15), ComponentSeparator = El(s, 16), DataElementSeparator = es.ToString()
            };
        }

        /// <summary>The trimmed element i, or null when missing or blank.</summary>
        static string El(string[] s, int i)
        {
            string v = i < s.Length ? s[i].Trim() : null;
            return string.IsNullOrEmpty(v) ? null : v;
        }
        #endregion

        #region Transaction set
        /// <summary>
        /// Turns the segments ST..SE of one set into a CST. hasSE is false when the set ended
        /// without SE; then the position after its last segment is invalid.
        /// </summary>
        static void CloseSet(List<string[]> set, GS gs, char cs, bool hasSE)
        {
            string[] st = set[0];
            string convention = El(st, 3) ?? gs.Version;
            var cst = new CST { ControlNumber = El(st, 2), Standard = StandardOf(convention) };
            int count = hasSE ? set.Count - 1 : set.Count; // segments between ST and SE, plus ST
            X12Parser parser = null;
            if (El(st, 1) == "837") parser = new Reader837(cst.Standard == HIPAA_STD.C837X223);
            else if (El(st, 1) == "835") parser = new Reader835();
            if (parser != null)
            {
                parser.Comp = cs;
                int seCount = hasSE && int.TryParse(El(set[set.Count - 1], 1), out int n) ? n : 0;
                cst.HipaaData = parser.Begin(El(st, 1), cst.ControlNumber, convention, seCount);
                for (int i = 1; i < count; i++)
                {
                    if (!parser.Take(set[i][0], set[i]))
                    {
                        cst.InvalidSegmentPosition = i + 1;
                        break;
                    }
                }
            }
            if (cst.InvalidSegmentPosition < 0)
            {
                if (!hasSE) cst.InvalidSegmentPosition = set.Count + 1;
                else if (!int.TryParse(El(set[set.Count - 1], 1), out int se) || se != set.Count) cst.InvalidSegmentPosition = set.Count;
            }
            gs.TransactionSets.Add(cst);
        }

        /// <summary>The guide named by ST03 or GS08.</summary>
        internal static HIPAA_STD StandardOf(string convention)
        {
            string c = convention ?? "";
            if (c.Contains("X222")) return HIPAA_STD.C837X222;
            if (c.Contains("X223")) return HIPAA_STD.C837X223;
            if (c.Contains("X224")) return HIPAA_STD.C837X224;
            if (c.Contains("X291")) return HIPAA_STD.C837X291;
            if (c.Contains("X221")) return HIPAA_STD.C835X221;
            if (c.Contains("X091")) return HIPAA_STD.C835X091;
            return HIPAA_STD.Unknown;
        }
        #endregion
    }
}
