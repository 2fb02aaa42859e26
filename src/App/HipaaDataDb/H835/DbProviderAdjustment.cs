/*
 * Stores provider-level adjustments flat. Each inner entry becomes its own ProviderAdjustments
 * row, which also carries the outer adjustment's reflected properties and the Edi835 ID.
 */
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data.H835;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.HipaaDataDb.H835
{
    class DbProviderAdjustment
    {
        internal static void Post(ProviderLevelAdjustment adjustment, int c835Id, DbCtx ctx)
        {
            // A null adjustment, or an empty ProviderAdjustments list, inserts nothing.
            if (adjustment != null)
            {
                List<DbField> ParentData = ClassRefection.GetProperties(adjustment);
                foreach (var provAdj in adjustment.ProviderAdjustments)
                {
                    List<DbField> data = ClassRefection.GetProperties(provAdj);
                    // The same parent fields are appended to every row's list.
                    data.AddRange(ParentData);
                    data.Add(new DbField("Edi835Id", c835Id, System.Data.SqlDbType.Int));
                    DAL.Insert("ProviderAdjustments", data, ctx);
                }
            }
        }
    }
}
