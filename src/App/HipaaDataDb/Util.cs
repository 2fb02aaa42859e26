using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.Data;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
    /// <summary>
    /// Conversions between database values and the data model.
    /// </summary>
    static class Util
    {
        /// <summary>
        /// A database datetime, or null for a database null.
        /// </summary>
        internal static DateTime? C2DateTime(object value)
        {
            if (value == null || value == DBNull.Value)
                return null;
            return Convert.ToDateTime(value);
        }

        /// <summary>
        /// Splits a Contact column back into its contacts, one per PER segment stored.
        /// </summary>
        internal static List<string> Contacts2List(string contacts)
        {
            return (contacts ?? "").Split(new[] { '~' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// Writes segments back as X12 text, elements joined by '*' and each segment ended by '~';
        /// null when there are none.
        /// </summary>
        internal static string segment2String(List<GenericSegment> segments)
        {
            if (segments == null || segments.Count == 0)
                return null;
            return string.Concat(segments.Select(s => s + "~"));
        }
    }
}
