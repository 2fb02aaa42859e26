/*
 * Persists one billing provider from a parsed 837 file and reads billing provider rows back. Post
 * validates and inserts the billing provider's own provider record first, then the optional pay-to
 * and pay-to-plan providers, and only then inserts the BillingProviders row that links those
 * provider IDs to the parent Edi837 record. The new row's ID becomes the parent key for every
 * subscriber posted after it. Both retrieve methods map rows onto this class through DbReflection
 * and share one field list.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.Data.H837;
using System.Data;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    class DbBillingProvider
    {
        /// <summary>
        /// Passed by reference to every DbReflection call in this class, so both retrieve methods
        /// share whatever list those calls leave here.
        /// </summary>
        static List<DbRefField> _DbFields;
        public int ID { get; set; }
        public int Edi837ID { get; set; }
        public int ProviderID { get; set; }
        public int? PayToID { get; set; }
        public int? PayToPlanID { get; set; }
        public DateTime Created { get; set; }
        #region Post
        /// <summary>
        /// Each provider is checked with DbValidate.USProvider before its insert. A null ID from
        /// DbProvider.Post throws, so no BillingProviders row is written without its providers.
        /// Returns the new BillingProviders row ID.
        /// </summary>
        internal static int Post(int Edi837ID, BillingProvider bp, DbCtx ctx)
        {
            DbValidate.USProvider(bp.Provider);
            int? BillingProviderId = DbProvider.Post(bp.Provider, ctx);
            if (!BillingProviderId.HasValue)
            {
                throw new Exception("Could not create billing provider");
            }

            int billingProviderID = BillingProviderId.Value;
            // Stays null when the input has no pay-to provider; it is then written as a nullable
            // column.
            int? payToId = null;
            

            if (bp.PayTo != null)
            {
                DbValidate.USProvider(bp.PayTo);
                payToId = DbProvider.Post(bp.PayTo, ctx);
                if (!payToId.HasValue)
                {
                    throw new Exception("Could not create billing provider PayTo Provider");
                }
            }
            int? payToPlanId = null;
            if (bp.PayToPlan != null)
            {
                DbValidate.USProvider(bp.PayToPlan);
                payToPlanId = DbProvider.Post(bp.PayToPlan, ctx);
                if (!payToPlanId.HasValue)
                {
                    throw new Exception("Could not create billing provider PayTo Plan Provider");

                }
            }
            // The two required keys are flagged false and the two optional pay-to keys true,
            // matching which values can be null at this point.
            List<DbField> Params = new List<DbField>();            
            Params.Add(new DbField("Edi837ID", Edi837ID, SqlDbType.Int, false));
            Params.Add(new DbField("ProviderID", billingProviderID, SqlDbType.Int, false));
            Params.Add(new DbField("PayToID", payToId, SqlDbType.Int, true));
            Params.Add(new DbField("PayToPlanID", payToPlanId, SqlDbType.Int, true));
            int billingProviderId = DAL.Insert("BillingProviders", Params, ctx);
            // Subscribers are posted only after the insert because each needs billingProviderId as
            // its parent key.
            foreach (var sub in bp.Subscribers)
            {
                    DbSubscriber.Post(billingProviderId, sub, ctx);
            }
            return billingProviderId;
        }
        #endregion // Post
        #region Retrieve
        public static DbBillingProvider RetrieveOneByID(string ConnectionString, int ID)
        {
            string SQLText = "Select * From BillingProviders where ID=" + ID.ToString();
            return DbReflection.RetrieveOne<DbBillingProvider>(ConnectionString, SQLText, ref _DbFields);
        }
        public static List<DbBillingProvider> RetrieveManyByGSId(string ConnectionString, int Edi837Id)
        {
            string SQLText = "Select * From BillingProviders where Edi837Id=" + Edi837Id.ToString();
            return DbReflection.RetrieveMany<DbBillingProvider>(ConnectionString, SQLText, ref _DbFields);
        }
        #endregion
    }
}
