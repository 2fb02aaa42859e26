// Stand-in for the maker's X12 translator (shared parsing helpers), written for this project from
// the X12 005010 implementation guides.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Calvirix.Hipaa.Data;

namespace Calvirix.Edi.Bin
{
    /// <summary>
    /// Base of the 837 and 835 readers: the segments of one set are handed to Take in order, and
    /// Take returns false for a segment it cannot place in its loop.
    /// </summary>
    internal abstract class X12Parser
    {
        /// <summary>The component separator (ISA16).</summary>
        internal char Comp;

        /// <summary>Creates the set's object from ST01/ST02, the convention (ST03 or GS08) and SE01.</summary>
        internal abstract object Begin(string idCode, string controlNo, string convention, int segmentCount);

        /// <summary>Places one segment (s[0] is its ID); false when it does not belong where it stands.</summary>
        internal abstract bool Take(string id, string[] s);

        #region Elements and conversions
        /// <summary>Element i, or null when missing or empty.</summary>
        protected static string E(string[] s, int i) => i < s.Length && s[i].Length > 0 ? s[i] : null;

        /// <summary>Component j (from 1) of element i, or null.</summary>
        protected string C(string[] s, int i, int j) => Part(E(s, i), j);

        /// <summary>Component j (from 1) of a composite, or null.</summary>
        protected string Part(string composite, int j)
        {
            if (composite == null) return null;
            string[] parts = composite.Split(Comp);
            return j <= parts.Length && parts[j - 1].Length > 0 ? parts[j - 1] : null;
        }

        protected static decimal? Dec(string v) =>
            decimal.TryParse(v, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d) ? d : (decimal?)null;

        protected static double? Dbl(string v) =>
            double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : (double?)null;

        protected static int? Int(string v) => int.TryParse(v, out int n) ? n : (int?)null;

        /// <summary>CCYYMMDD, CCYYMMDDHHMM(SS) or YYMMDD as a date, else null.</summary>
        protected static DateTime? Date(string v)
        {
            if (v == null) return null;
            string[] formats = { "yyyyMMdd", "yyyyMMddHHmm", "yyyyMMddHHmmss", "yyMMdd" };
            return DateTime.TryParseExact(v, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d)
                ? d : (DateTime?)null;
        }

        /// <summary>A D8, DT or RD8 value as its start and end dates (end null unless RD8).</summary>
        protected static void Range(string format, string value, out DateTime? from, out DateTime? to)
        {
            to = null;
            if (format == "RD8" && value != null && value.Contains("-"))
            {
                string[] r = value.Split('-');
                from = Date(r[0]); to = Date(r[1]);
            }
            else from = Date(value);
        }
        #endregion

        #region Table-driven filling
        /// <summary>
        /// Sets member names[k] (field or property) of o from element k+1 of s; a null name skips
        /// the element. Values are converted to the member's type.
        /// </summary>
        protected static void Fill(object o, string[] s, params string[] names)
        {
            for (int k = 0; k < names.Length; k++)
                if (names[k] != null) Set(o, names[k], E(s, k + 1));
        }

        /// <summary>Sets one field or property of o by name, converting the string to its type.</summary>
        protected static void Set(object o, string name, object value)
        {
            var f = o.GetType().GetField(name);
            var p = f == null ? o.GetType().GetProperty(name) : null;
            Type t = f?.FieldType ?? p?.PropertyType ?? throw new MissingMemberException(o.GetType().Name, name);
            if (value is string v)
            {
                Type u = Nullable.GetUnderlyingType(t) ?? t;
                if (u == typeof(decimal)) value = Dec(v);
                else if (u == typeof(double)) value = Dbl(v);
                else if (u == typeof(int)) value = Int(v) ?? (t == u ? 0 : (int?)null);
                else if (u == typeof(DateTime)) value = Date(v);
            }
            if (f != null) f.SetValue(o, value); else p.SetValue(o, value);
        }
        /// <summary>A lookup table from "key=value key=value" text.</summary>
        protected static Dictionary<string, string> Map(string pairs) =>
            pairs.Split(' ').Select(kv => kv.Split('=')).ToDictionary(kv => kv[0], kv => kv[1]);
        #endregion

        #region Common segments
        /// <summary>A typed copy of the segment.</summary>
        protected T Seg<T>(string[] s) where T : GenericSegment, new() => new T { DataElement = s.ToList(), ComponentDeDelimiter = Comp };

        /// <summary>An NM1 as a name.</summary>
        protected static USName Nm1(string[] s)
        {
            var n = new USName { SegmentID = "NM1" };
            Fill(n, s, "EntityID", "EntityType", "Last", "First", "Middle", null, "Suffix");
            if (E(s, 8) != null || E(s, 9) != null) n.IdCode = new IdCode(E(s, 8), E(s, 9));
            return n;
        }

        /// <summary>An N1 as a name (entity type 2, non-person).</summary>
        protected static USName N1(string[] s)
        {
            var n = new USName { SegmentID = "N1", EntityID = E(s, 1), EntityType = "2", Last = E(s, 2) };
            if (E(s, 3) != null || E(s, 4) != null) n.IdCode = new IdCode(E(s, 3), E(s, 4));
            return n;
        }

        /// <summary>Adds N3 or N4 to the address (created when null) and returns it.</summary>
        protected static USAddress Addr(USAddress a, string[] s)
        {
            a = a ?? new USAddress();
            if (s[0] == "N3") Fill(a, s, "Address", "Address2");
            else Fill(a, s, "City", "State", "Zip");
            return a;
        }

        /// <summary>A PER contact.</summary>
        protected static Contact Per(string[] s)
        {
            var c = new Contact { FunctionCode = E(s, 1), Name = E(s, 2) };
            for (int i = 3; i + 1 < s.Length; i += 2)
                if (E(s, i + 1) != null) c.Numbers.Add(new IdCode(E(s, i), E(s, i + 1)));
            return c;
        }

        /// <summary>A composite procedure identifier (C003): qualifier, code, modifiers 1-4, description.</summary>
        protected ProcedureCode Pc(string composite)
        {
            return new ProcedureCode
            {
                Qualifier = Part(composite, 1), Code = Part(composite, 2), Modifier1 = Part(composite, 3), Modifier2 = Part(composite, 4),
                Modifier3 = Part(composite, 5), Modifier4 = Part(composite, 6), Description = Part(composite, 7) ?? ""
            };
        }

        /// <summary>A CAS segment: one adjustment per reason/amount/quantity triplet.</summary>
        protected static IEnumerable<PmtAdjustment> Cas(string[] s)
        {
            for (int i = 2; i < s.Length; i += 3)
                if (E(s, i) != null)
                    yield return new PmtAdjustment { GroupCode = E(s, 1), ReasonCode = E(s, i), Amount = Dec(E(s, i + 1)), Quantity = Dec(E(s, i + 2)) };
        }

        /// <summary>
        /// Places N3, N4, REF, PER and PRV on the current provider, person or payer; false when
        /// there is none or the segment does not apply to it.
        /// </summary>
        protected static bool Party(object party, string id, string[] s)
        {
            switch (party)
            {
                case USProvider pv:
                    if (id == "N3" || id == "N4") pv.Address = Addr(pv.Address, s);
                    else if (id == "PER") pv.Contact = Per(s);
                    else if (id == "PRV") pv.TaxonomyCode = E(s, 3);
                    else if (id == "REF" && (E(s, 1) == "EI" || E(s, 1) == "SY" || E(s, 1) == "TJ")) pv.TaxID = new IdCode(E(s, 1), E(s, 2));
                    else if (id == "REF") (pv.OtherIDs = pv.OtherIDs ?? new IdCodeList()).Add(new IdCode(E(s, 1), E(s, 2)));
                    else return false;
                    return true;
                case USPerson ps:
                    if (id == "N3" || id == "N4") ps.Address = Addr(ps.Address, s);
                    else if (id == "DMG") { ps.DOB = Date(E(s, 2)); ps.Gender = E(s, 3); }
                    else if (id == "REF" && E(s, 1) == "SY") ps.SSN = E(s, 2);
                    else return id == "REF"; // other person REFs have no member
                    return true;
                case USPayer py:
                    if (id == "N3" || id == "N4") py.Address = Addr(py.Address, s);
                    else if (id == "REF") (py.SecondaryIDs = py.SecondaryIDs ?? new IdCodeList()).Add(new IdCode(E(s, 1), E(s, 2)));
                    else return id == "PER"; // payer contacts have no member
                    return true;
            }
            return false;
        }
        #endregion
    }
}
