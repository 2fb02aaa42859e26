using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;


namespace Calvirix.Hipaa.App.DbDAL
{
    public class DbField
    {
        public string Name { get; set; }
        public object Value
        {
            get { return _value; }
            // Null is stored as DBNull.Value and sent as SQL NULL.
            set { _value = value ?? System.DBNull.Value; }
        }
        public SqlDbType FieldType { get; set; }
        public bool IsNullable { get; set; }
        private object _value = System.DBNull.Value;

        public DbField(string name)
        {
            this.Name = name;

        }
        public DbField(string name, object v, SqlDbType t, bool allowNulls = true)
        {
            this.Name = name;
            this.Value = v;
            this.FieldType = t;
            this.IsNullable = allowNulls;
        }


        /// <summary>
        /// Fills each field from the property of the same name. A name with no matching member
        /// throws on [0]. String, date and decimal properties get their type set; other types keep
        /// their previous FieldType.
        /// </summary>
        public static void Convert<T>(T HipaaObject, List<DbField> Params)
        {
            Type objType = typeof(T);

            foreach (DbField f in Params)
            {


                PropertyInfo p = objType.GetMember(f.Name)[0] as PropertyInfo;

                f.Name = p.Name;
                f.Value = p.GetValue(HipaaObject);

                if (p.PropertyType.ToString() == "System.String")
                    f.FieldType = SqlDbType.VarChar;
                else if (p.PropertyType == typeof(DateTime) || p.PropertyType == typeof(DateTime?))
                    f.FieldType = SqlDbType.DateTime;
                else if (p.PropertyType == typeof(decimal) || p.PropertyType == typeof(decimal?))
                    f.FieldType = SqlDbType.Decimal;

                // Every reflected field is marked nullable whatever the property type.
                f.IsNullable = true;

            }
        }

    }
}
