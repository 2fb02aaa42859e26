/*
 * Inserts a USName into EntityNames and returns its new ID. When the name is null it returns null
 * without touching the database.
 */
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Calvirix.Hipaa.App.HipaaDataDb.H835
{
    class DbEntityName
    {
        internal static int? Post(USName entityName, DbCtx ctx)
        {
            int? nameId = default(int?);
            if (entityName != null)
            {
                List<DbField> data = ClassRefection.GetProperties(entityName);
                // A null IdCode gives null IdCodeQualifier and IdCode columns instead of throwing.
                data.Add(new DbField("IdCodeQualifier", entityName.IdCode?.Qualifier, System.Data.SqlDbType.VarChar, true));
                data.Add(new DbField("IdCode", entityName.IdCode?.Code, System.Data.SqlDbType.VarChar, true));
                nameId = DAL.Insert("EntityNames", data, ctx);
            }
            return nameId;
        }
    }
}
