using System.Data.SqlClient;

namespace Calvirix.Hipaa.App.DbDAL
{
    public static class DalSelect
    {
        /// <summary>
        /// Returns the number of rows the query yields by reading every row, inside ctx.txn.
        /// </summary>
        public static int Select(string sSql, DbCtx ctx)
        {
            int count = 0;
            using (SqlCommand cmd = new SqlCommand(sSql, ctx.con, ctx.txn))
            {
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.HasRows)
                    {
                        while (dr.Read())
                            count++;

                    }
                }
            }
            return count;
        }
    }
}
