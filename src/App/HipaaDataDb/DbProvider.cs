/*
 * Moves provider records between the Providers table and in-memory objects. RetrieveById reads one
 * row by integer ID into a DbProvider, filling its nested name and address from same-named
 * columns. Post goes the other way: it validates a USProvider's address, collects named DbField
 * parameters from whichever parts of the provider are present, and hands them with the caller's
 * DbCtx to DAL.Insert, returning its nullable result. Reads yield a DbProvider while writes take a
 * USProvider, so the two directions do not share a type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
    /// <summary>
    /// Flat read model of one Providers row; the constructor creates Name and Address so a reader
    /// can assign their members without null checks.
    /// </summary>
    public class DbProvider
    {
        public string EntityID { get; set; }
        public DbName Name { get; set; }
        public DbAddress Address { get; set; }
        public string NPI { get; set; }
        public string TIN { get; set; }
        public string TaxonomyCode { get; set; }
        /// <summary>
        /// Not set by the constructor, so it stays null on an instance that was not filled from a
        /// row.
        /// </summary>
        public List<string> Contacts { get; set; }

        public DateTime? Created { get; set; }
        public DbProvider()
        {
            Name = new DbName(); Address = new DbAddress();
        }

        /// <summary>
        /// Returns null when no row matches the ID; otherwise a new DbProvider mapped from the
        /// first row read. The using blocks close the reader and connection before the result is
        /// returned.
        /// </summary>
        public static DbProvider RetrieveById( string ConnectionString, int ID)
        {
           DbProvider p = null;
           string sSQL = "Select * From Providers where ID=" + ID.ToString();

            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                SqlCommand cmd = new SqlCommand(sSQL, connection);
                using (SqlDataReader rd = cmd.ExecuteReader())
                {
                    // HasRows guards the empty result and Read moves to the first row, so only
                    // that row is mapped even if several share the ID.
                    if (rd.HasRows && rd.Read())
                    {
                        p = new DbProvider();
                        p.Name.First = rd["EntityType"].ToString();
                        p.Name.First = rd["FirstName"].ToString();
                        p.Name.Last = rd["LastName"].ToString();
                        p.Name.Middle = rd["MiddleName"].ToString();
                        p.Address.Address1 = rd["Address"].ToString();
                        p.Address.Address2 = rd["Address2"].ToString();
                        p.Address.City = rd["City"].ToString();
                        p.Address.State = rd["State"].ToString();
                        p.Address.Zip = rd["Zip"].ToString();
                        p.NPI = rd["NPI"].ToString();
                        p.TIN = rd["TIN"].ToString();
                        p.EntityID = rd["EntityID"].ToString();
                        // The Contact column holds all contacts as one string, which
                        // Util.Contacts2List converts to the list.
                        p.Contacts = Util.Contacts2List(rd["Contact"].ToString());
                        p.TaxonomyCode = rd["TaxonomyCode"].ToString();
                        p.Created = Util.C2DateTime(rd["Created"]);
                    }
                }
            }
            return p;
        }

        /// <summary>
        /// Returns null without touching the database when provider is null. Validate runs before
        /// any parameter is built, so a failing address length throws and nothing is inserted; it
        /// also rewrites provider.Address.Zip in place, so the Zip parameter added below carries
        /// the cleaned value.
        /// </summary>
        internal static int? Post(USProvider provider, DbCtx ctx )
        {
            List<DbField> parms = new List<DbField>();
            if (provider == null) return null;
            Validate(provider);
            // Each group of columns is added only when its source object is non-null, so a
            // provider without a Name sends no EntityID, name or NPI parameters at all.
            if (provider.Name != null)
            {
                // The last DbField argument is false only for EntityID, EntityType and LastName;
                // every other parameter here passes true.
                parms.Add(new DbField("EntityID", provider.Name.EntityID, System.Data.SqlDbType.VarChar, false));
                parms.Add(new DbField("EntityType", provider.Name.EntityType, System.Data.SqlDbType.VarChar, false));
                parms.Add(new DbField("LastName", provider.Name.Last, System.Data.SqlDbType.VarChar, false));
                parms.Add(new DbField("FirstName", provider.Name.First, System.Data.SqlDbType.VarChar, true));
                parms.Add(new DbField("MiddleName", provider.Name.Middle, System.Data.SqlDbType.VarChar, true));
                parms.Add(new DbField("SuffixName", provider.Name.Suffix, System.Data.SqlDbType.VarChar, true));
                if (provider.Name.IdCode != null)
                {
                    parms.Add(new DbField("NPIQualifier", provider.Name.IdCode.Qualifier, System.Data.SqlDbType.VarChar, true));
                    parms.Add(new DbField("NPI", provider.Name.IdCode.Code, System.Data.SqlDbType.VarChar, true));
                }
            }
            if (provider.TaxID != null)
            {
                // TINQualifier is the one parameter sent as SqlDbType.Char rather than VarChar.
                parms.Add(new DbField("TINQualifier", provider.TaxID.Qualifier, System.Data.SqlDbType.Char, true));
                parms.Add(new DbField("TIN", provider.TaxID.Code, System.Data.SqlDbType.VarChar, true));
            }
            if (provider.OtherIDs != null)
            {
                // OtherIDs, and Contact below, are stored as their ToString() text in a single
                // column each.
                parms.Add(new DbField("SecondaryIDs", provider.OtherIDs.ToString(), System.Data.SqlDbType.VarChar, true ));
            }
            // Added unconditionally, so a null TaxonomyCode is still passed to DAL.Insert.
            parms.Add(new DbField("TaxonomyCode", provider.TaxonomyCode, System.Data.SqlDbType.VarChar, true));
            if (provider.Contact != null)
            {
                parms.Add(new DbField("Contact", provider.Contact.ToString(), System.Data.SqlDbType.VarChar, true));
            }
            if (provider.Address != null)
            {
                // The USAddress member Address fills the Address column, which RetrieveById reads
                // back into Address1.
                parms.Add(new DbField("Address", provider.Address.Address, System.Data.SqlDbType.VarChar, true));
                parms.Add(new DbField("Address2", provider.Address.Address2, System.Data.SqlDbType.VarChar, true));
                parms.Add(new DbField("City", provider.Address.City, System.Data.SqlDbType.VarChar, true));
                parms.Add(new DbField("State", provider.Address.State, System.Data.SqlDbType.VarChar, true));
                parms.Add(new DbField("Zip", provider.Address.Zip, System.Data.SqlDbType.VarChar, true));
            }
            return DAL.Insert("Providers", parms, ctx);
        }

        /// <summary>
        /// Checks only the address, through DbValidate.USAddress, which throws on an over-long
        /// field and normalizes Zip as a side effect.
        /// </summary>
        static void Validate( USProvider provider )
        {
            DbValidate.USAddress(provider.Address); 
        }
    }
}
