/*
 * Inserts one row from a list of fields and returns the identity value it created. DbCtx carries
 * the caller's connection and transaction, and the command is enlisted in both, so the caller
 * opens, commits and disposes them. Each field name serves as both the bracketed column name and
 * the parameter name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Data.SqlClient;


namespace Calvirix.Hipaa.App.DbDAL
{
    public class DbCtx
    {
        public SqlConnection con { get; set; }
        public SqlTransaction txn { get; set; }

        public DbCtx(SqlConnection c, SqlTransaction t)
        {
            this.con = c;
            this.txn = t;
        }

    }
    public static class DAL
    {
        public static int Insert(string table, List<DbField> fields, DbCtx ctx)
        {
            string sql = buildSqlnsertString(table, fields);
            SqlCommand cmd = new SqlCommand(sql, ctx.con, ctx.txn);

            foreach (DbField f in fields)
            {
                SqlParameter p = new SqlParameter("@" + f.Name, f.Value);
                p.IsNullable = f.IsNullable;
                p.SqlDbType = f.FieldType;
                cmd.Parameters.Add(p);
            }

            // The batch ends with SELECT SCOPE_IDENTITY(), so the scalar read here is the identity
            // generated by this insert.
            return Convert.ToInt32(cmd.ExecuteScalar());
        }
        private static string buildSqlnsertString(string table, List<DbField> fields)
        {
            StringBuilder s1 = new StringBuilder("(");
            StringBuilder s2 = new StringBuilder("(");

            foreach (DbField f in fields)
            {
                s1.Append("[" + f.Name + "],");
                s2.Append("@" + f.Name + ",");
            }

            // Drops the trailing comma. Example: fields A and B give "([A],[B]) values (@A,@B)".
            s1.Remove(s1.Length - 1, 1);
            s1.Append(")");

            s2.Remove(s2.Length - 1, 1);
            s2.Append(")");

            // The table name is concatenated as given, without brackets.
            return "Insert Into " + table + " " + s1.ToString() + " values " + s2.ToString() + ";SELECT SCOPE_IDENTITY()";
        }
    }
}
