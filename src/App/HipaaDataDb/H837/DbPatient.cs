/*
 * Stores a patient under a subscriber and reads patients back. Post validates the patient first,
 * then inserts the person to get PersonID, then inserts the Patients row, and finally posts the
 * patient's claims using the new row's ID. The retrieve methods query Patients by row ID or by
 * SubscriberID. RetrieveById maps the reader by hand, while the others go through DbReflection
 * with a shared static field list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    /// <summary>
    /// Patient has a SubscriberID. 
    /// </summary>
    public class DbPatient
    {
        #region private fields
        /// <summary>
        /// Shared by RetrieveOneByID and RetrieveManyByGSId, each of which passes it by ref to
        /// DbReflection.
        /// </summary>
        private static List<DbRefField> _DbFields = null;
        #endregion private fields

        #region properties
        public int ID { get; set; }
        public int PersonID { get; set; }
        public int SubscriberID { get; set; }
        public string RelationshipCode { get; set; }
        public DateTime? DOD { get; set; }
        public string Pregnant { get; set; }
        public double? Weight { get; set; }
        public string CasualtyClaimNo { get; set; }
        public string CasualtyClaimContact { get; set; }
        public DateTime Created { get; set; }
        #endregion properties

        #region static signatures
        /// <summary>
        /// Reads only the first matching row and copies just PersonID and Created into the result.
        /// It returns null when no row matches.
        /// </summary>
        public static DbPatient RetrieveById(string ConnectionString, int ID)
        {
            DbPatient subscriber = null;
            string query = "Select * From Patients where ID=" + ID.ToString();
            using (SqlConnection sqlConn = new SqlConnection(ConnectionString))
            {
                sqlConn.Open();
                SqlCommand sqlCmd = new SqlCommand(query, sqlConn);
                using (var reader = sqlCmd.ExecuteReader())
                {
                    if (reader.HasRows && reader.Read())
                    {
                        subscriber = new DbPatient();
                        subscriber.PersonID = (int)reader["PersonID"];
                        subscriber.Created = (DateTime)Util.C2DateTime(reader["Created"]);
                    }
                }
            }
            return subscriber;
        }
        #endregion static signatures

        #region methods
        /// <summary>
        /// The order matters. Validation runs before any insert, the person row must exist to
        /// supply PersonID, and the patient row must exist before its claims can reference it.
        /// </summary>
        internal static void Post(int SubscriberID, Patient patient, DbCtx ctx)
        {
            // Throws before anything is written, so an invalid patient leaves no person or patient
            // row behind.
            Validate(patient);
            int PersonID = DbPerson.Post(patient.Person, ctx);
            List<DbField> dbFields = new List<DbField>();
            dbFields.Add(new DbField("SubscriberID", SubscriberID, SqlDbType.Int, true));
            dbFields.Add(new DbField("PersonID", PersonID, SqlDbType.Int, true));
            dbFields.Add(new DbField("RelationshipCode", patient.RelationshipCode, SqlDbType.Char, true));
            dbFields.Add(new DbField("DOD", patient.DOD, SqlDbType.DateTime, true));
            dbFields.Add(new DbField("Pregnant", patient.Pregnant, SqlDbType.Char, true));
            dbFields.Add(new DbField("Weight", patient.Weight, SqlDbType.Decimal, true));
            dbFields.Add(new DbField("CasualtyClaimNo", patient.CasualtyClaimNo, SqlDbType.VarChar, true));
            // CasualtyClaimContact is sent only when set, using its ToString text. Otherwise the
            // column is left out of the insert entirely.
            if (patient.CasualtyClaimContact != null)
                dbFields.Add(new DbField("CasualtyClaimContact", patient.CasualtyClaimContact.ToString(), SqlDbType.VarChar, true));
            int DbPatientID = DAL.Insert("Patients", dbFields, ctx);
            // The claims are attached to this patient row, not to the subscriber.
            DbClaim.Post(DbPatientID, patient.Claims, ctx);
        }
        /// <summary>
        /// The person must pass the US person check. Pregnant may be null, empty or a single
        /// character; for example, "Y" passes, while "YY" throws.
        /// </summary>
        private static void Validate(Patient patient)
        {
            DbValidate.USPerson(patient.Person);
            if (patient.Pregnant != null && patient.Pregnant.Length > 1)
            {
                throw new Exception("Invalid patient pregnant code:" + patient.Pregnant);
            }
        }
        public static DbPatient RetrieveOneByID(string ConnectionString, int ID)
        {
            string query = "Select * From Patients where ID=" + ID.ToString();
            return DbReflection.RetrieveOne<DbPatient>(ConnectionString, query, ref _DbFields);
        }
        public static List<DbPatient> RetrieveManyByGSId(string ConnectionString, int SubscriberID)
        {
            string s = "Select * From Patients where SubscriberID=" + SubscriberID.ToString();
            return DbReflection.RetrieveMany<DbPatient>(ConnectionString, s, ref _DbFields);
        }
        #endregion methods
    }
}
