/*
 * Checks field lengths of parsed persons, providers, names and addresses before they are stored,
 * throwing a plain Exception that names the field on the first violation. DbValidate holds the
 * per-entity rules and calls the generic length tests in DbCheck. Most checks let null or empty
 * strings pass, so they limit length rather than require presence. USAddress also rewrites the Zip
 * in place, so it changes the address it validates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.Data; 

namespace Calvirix.Hipaa.App.HipaaDataDb
{
    static class DbValidate
    {
        internal static void USPerson(USPerson person)
        {
            // SSN is optional, but when present must be exactly 9 characters, so a dashed
            // 11-character form is rejected.
            if (person.SSN != null)
            {
                if (person.SSN.Length != 9)
                    throw new Exception("Invalid SSN:" + person.SSN);
            }
            USAddress(person.Address); 
        }
        internal static void USProvider(USProvider provider)
        {
            USAddress(provider.Address); 
        }

        internal static void USName(USName name)
        {
            if (name == null) return;
            // Both NM1 and N1 segments are accepted.
            if (name.SegmentID != "NM1" && name.SegmentID != "N1")
                throw new Exception("USName segment ID <> NM1.  Segment ID:" + name.SegmentID);
            DbCheck.LengthMax(name.Last,60, "Last Name");
            DbCheck.LengthMax(name.First, 35, "First Name");
            DbCheck.LengthMax(name.Middle, 25, "Middle Name");
            // Called without required, so an empty EntityID passes and only the upper bound of 3
            // is tested.
            DbCheck.LengthRange(name.EntityID, 2, 3, "Entity ID");
            DbCheck.LengthEqual(name.EntityType, 1, "Entity type");
            if (name.IdCode == null) return;
            DbCheck.LengthMax(name.IdCode.Qualifier,2 , "NM1 Code Qualifier");
            DbCheck.LengthMax(name.IdCode.Code, 80, "NM1 Code");
        }
        internal static void USAddress(USAddress address)
        {
           if (address == null) return; 
           DbCheck.LengthMax(address.Address, 55, "Address line 1");
            DbCheck.LengthMax(address.Address2, 55, "Address line 2");
            DbCheck.LengthMax(address.City, 30, "City");
            DbCheck.LengthEqual(address.State, 2, "State");
            // The cleaned Zip is written back to the address object, so callers see the normalized
            // value afterwards.
            address.Zip = cleanZip(address.Zip);  
        }
        /// <summary>
        /// Strings shorter than six characters are only trimmed and not length-checked. Longer ones
        /// are trimmed, stripped of every dash and must then be at most 9 characters: " 12345-6789
        /// " trims to "12345-6789" and becomes "123456789", which passes.
        /// </summary>
        static string cleanZip( string zip)
        {
            if (zip == null) return null;
            if (zip.Length < 6)
                return  zip.Trim(); 
            string sZip = zip.Trim();
            for (; ; )
            {
                int pos = sZip.IndexOf('-');
                if (pos < 0)
                    break;
                sZip = sZip.Remove(pos, 1);
            }
            DbCheck.LengthMax(sZip, 9, "Zip code");
            return sZip; 
        }
    }

    static class DbCheck
    {
        internal static void LengthMax(string s, int max, string fieldName)
        {
            // Null or empty passes.
            if (string.IsNullOrEmpty(s))
                return;
            if (s.Length > max) 
                throw new Exception(fieldName + " too long: " + s); 
        }
        /// <summary>
        /// When required is false, only the maximum is enforced: a non-empty string shorter than
        /// min passes, although min still appears in the error message.
        /// </summary>
        internal static void LengthRange(string s, int min, int max, string fieldName, bool required = false)
        {
            if (required)
            {
                if (string.IsNullOrEmpty(s))
                    throw new Exception( string.Format( "{0} is required but missing.  It must be of lenght from {1} to {2}", fieldName, min, max ));                 
                else if ((s.Length < min) || s.Length > max)
                    throw new Exception(string.Format("{0} has invalid length.  It must be of lenght from {1} to {2}", fieldName, min, max));                 
            }
            else
            {
                if (string.IsNullOrEmpty(s))
                    return; 
                else if (s.Length > max)
                    throw new Exception(string.Format("{0} has invalid length.  It must be of lenght from {1} to {2}", fieldName, min, max));                 
            }

        }
        /// <summary>
        /// With required false, null or empty passes; with required true it throws. A non-empty
        /// value must match the length exactly: with length 2, "CA" passes and "C" throws.
        /// </summary>
        internal static void LengthEqual(string s, int length, string fieldName, bool required = false  )
        {
            if (!required)
            {
                if (string.IsNullOrEmpty(s))
                    return;
            }
            if (string.IsNullOrEmpty(s))
                throw new Exception(fieldName + " is missing.: ");
            if (s.Length != length) 
                throw new Exception(fieldName + " length must be " + length + ": " + s);
        }
        /// <summary>
        /// Unlike the length checks, a missing value is always an error here, and the comparison is
        /// exact, case-sensitive string equality.
        /// </summary>
        internal static void ValueEqual(string s, string value, string fieldName)
        {
            if (string.IsNullOrEmpty(s))
                throw new Exception(fieldName + " is missing.: ");
            if (s != value) throw new Exception(fieldName + " value must be: " + value);
        }  
    }
}
