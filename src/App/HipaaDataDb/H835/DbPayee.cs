using System.Collections.Generic;
using System.Data;
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data.H835;

namespace Calvirix.Hipaa.App.HipaaDataDb.H835
{
    /// <summary>
    /// Writes the payee of an 835: its provider first, then the Payees row that refers to it.
    /// </summary>
    class DbPayee
    {
        /// <summary>
        /// Returns null without touching the database when payee is null.
        /// </summary>
        internal static int? Post(Payee payee, DbCtx ctx)
        {
            if (payee == null)
                return null;
            int? providerId = DbProvider.Post(payee.Provider, ctx);
            List<DbField> f = new List<DbField>();
            f.Add(new DbField("ProviderID", providerId, SqlDbType.Int));
            f.Add(new DbField("DeliveryMethod", payee.DeliveryMethod, SqlDbType.VarChar));
            f.Add(new DbField("DeliveryName", payee.DeliveryName, SqlDbType.VarChar));
            f.Add(new DbField("DeliveryNumber", payee.DeliveryNumber, SqlDbType.VarChar));
            return DAL.Insert("Payees", f, ctx);
        }
    }
}
