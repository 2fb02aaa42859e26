/*
 * Reads and writes the subscriber rows of 837 claims in the Subscribers table. Post validates the
 * subscriber's person, then posts the person and the payer to get their IDs. It inserts the
 * subscriber row under a billing provider and finally posts each patient with the new subscriber
 * ID. The readers build their SQL by appending the integer ID, and either map two columns by hand
 * or let DbReflection map the row, sharing the static _DbFields list by reference.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.App.HipaaDataDb.H837;
using Calvirix.Hipaa.App.HipaaDataDb;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.Qualifier;
using System.Data;
using Calvirix.Hipaa.App.DbDAL;
using System.Data.SqlClient;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    public class DbSubscriber
    {
        #region Public Properties
        public int ID { get; set; }
        public int BillingProviderID { get; set; }
        public int? PersonID { get; set; }
        public int? PayerID { get; set; }
        public string PayerResponsibilityCode { get; set; }
        public string PatientRelationCode { get; set; }
        public string GroupPolicyNumber { get; set; }
        public string GroupPolicyName { get; set; }
        public string InsuranceType { get; set; }
        public string ClaimFilingCode { get; set; }
        public string CasualtyClaimNo { get; set; }
        public string CasualtyClaimContact { get; set; }
        public DateTime Created { get; set; }

        #endregion

        #region Static Functions   

        /// <summary>
        /// Loads only PersonID and Created for the given ID, so every other property keeps its
        /// default, and returns null when no row matches. PersonID is cast straight to int, so a
        /// row read here must hold a PersonID value. The .Value on Created throws if C2DateTime
        /// yields null.
        /// </summary>
        public static DbSubscriber RetrieveById(string ConnectionString, int ID)
        {
            DbSubscriber dbSubsciber = null;
            string sql = "Select PersonID, Created From Subscribers where ID=" + ID.ToString();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                SqlCommand sqlComm = new SqlCommand(sql, conn);
                using (SqlDataReader reader = sqlComm.ExecuteReader())
                {
                    // Only the first row is read, even if several match.
                    if (reader.HasRows && reader.Read())
                    {
                        dbSubsciber = new DbSubscriber();
                        dbSubsciber.PersonID = (int)reader["PersonID"];
                        dbSubsciber.Created = Util.C2DateTime(reader["Created"]).Value;
                        return dbSubsciber;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The person and the payer are posted before the subscriber row because their IDs are
        /// columns on it, and BillingProviderID becomes the row's parent key.
        /// </summary>
        internal static void Post(int BillingProviderID, Subscriber sub, DbCtx ctx)
        {
            Validate(sub);
            int personId = DbPerson.Post(sub.Person, ctx);
            int? payerId = DbPayer.Post(sub.Payer, ctx);

            // When the person post returns 0 or less, no subscriber row or patients are written,
            // although the payer has already been posted by then.
            if (personId > 0)
            {
                List<DbField> dbFields = new List<DbField>();
                dbFields.Add(new DbField("BillingProviderID", BillingProviderID, SqlDbType.Int, false));
                dbFields.Add(new DbField("PersonID", personId, SqlDbType.Int, false));
                dbFields.Add(new DbField("PayerID", payerId, SqlDbType.Int, false));

                dbFields.Add(new DbField("PayerResponsibilityCode", sub.PayerResponsibilityCode, SqlDbType.Char, true));
                dbFields.Add(new DbField("PatientRelationCode", sub.PatientRelationCode, SqlDbType.Char, true));
                dbFields.Add(new DbField("GroupPolicyNumber", sub.GroupPolicyNumber, SqlDbType.VarChar, true));
                dbFields.Add(new DbField("GroupPolicyName", sub.GroupPolicyName, SqlDbType.VarChar, true));
                dbFields.Add(new DbField("InsuranceType", sub.InsuranceType, SqlDbType.VarChar, true));
                dbFields.Add(new DbField("ClaimFilingCode", sub.ClaimFilingCode, SqlDbType.VarChar, true)); 
                dbFields.Add(new DbField("CasualtyClaimNo", sub.CasualtyClaimNo, SqlDbType.VarChar, true));
                // The contact is stored as its ToString() text, and the field is left out when
                // there is no contact.
                if (sub.CasualtyClaimContact != null)
                    dbFields.Add(new DbField("CasualtyClaimContact", sub.CasualtyClaimContact.ToString(), SqlDbType.VarChar, true));

                int subscriberId = DAL.Insert("Subscribers", dbFields, ctx);

                // Patients are posted only when the insert returned a positive ID, and each one
                // gets subscriberId as its parent.
                if (subscriberId > 0)
                {
                    // post Patiens..
                    foreach (Patient pt in sub.Patients)
                    {
                        DbPatient.Post(subscriberId, pt, ctx);
                    }
                }
            }
        }

        /// <summary>
        /// Only the person is checked, through DbValidate.USPerson, and Post runs this check before
        /// it writes anything.
        /// </summary>
        private static void Validate(Subscriber sub)
        {
            DbValidate.USPerson(sub.Person);
        }

        /// <summary>
        /// A single field list is shared by RetrieveOneByID and RetrieveClaimsByID, and both hand
        /// it to DbReflection by reference.
        /// </summary>
        static List<DbRefField> _DbFields;
        public static DbSubscriber RetrieveOneByID(string ConnectionString, int ID)
        {
            string sql = "Select * From Subscribers where ID=" + ID.ToString();
            return DbReflection.RetrieveOne<DbSubscriber>(ConnectionString, sql, ref _DbFields);
        }

        /// <summary>
        /// Returns all subscribers of one billing provider, not claims, mapped through the same
        /// shared field list.
        /// </summary>
        public static List<DbSubscriber> RetrieveClaimsByID(string ConnectionString, int BillingProviderID)
        {
            string sql = "Select * From Subscribers where BillingProviderID=" + BillingProviderID.ToString();
            return DbReflection.RetrieveMany<DbSubscriber>(ConnectionString, sql, ref _DbFields);
        }


        #endregion
    }
}
