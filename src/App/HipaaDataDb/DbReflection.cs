/*
 * Maps rows of a SqlDataReader onto new objects by reflection. GetDbFields turns every public
 * property of a type into a DbRefField that records the property and a DbFieldType chosen from its
 * exact CLR type, and CreateDbFields then looks up each property's column ordinal by name in the
 * reader. RetrieveOne and RetrieveMany run a SQL string, build that field list on first use and
 * hand it back through the ref parameter so callers can reuse it. For each row they set every
 * property from GetDbValue, which dispatches on the field type to typed reader calls or the
 * null-aware helpers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Data;
using System.Data.SqlClient;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
    class DbReflection
    {
        /// <summary>
        /// Binds the field list for T to this reader's column layout; the ordinals stay valid only
        /// for result sets with the same columns in the same order.
        /// </summary>
        internal static List<DbRefField> CreateDbFields(SqlDataReader rd, Type T)
        {
            List<DbRefField> fields = GetDbFields(T); 
            foreach (DbRefField     rf in fields)
            {
                try
                {
                    // GetOrdinal throws when no column carries the property's name, and that
                    // exception propagates, so one unmatched property fails the whole mapping
                    // instead of being skipped.
                    rf.DbOridnal = rd.GetOrdinal(rf.PI.Name);
                }catch (Exception ex)
                {
                    throw ex; 
                }

            }
            return fields; 
         }
        /// <summary>
        /// Includes every public property; a property whose type is not one of the nine handled
        /// types (string, int, DateTime, decimal, double, or the nullable form of the last four)
        /// makes the method throw, so a mapped class may hold no other property types.
        /// </summary>
        static List<DbRefField> GetDbFields(Type t)
        {
            List<DbRefField> fields = new List<DbRefField>();
            PropertyInfo[] pis = t.GetProperties();
            foreach (PropertyInfo p in pis)
            {
                DbRefField dbF = new DbRefField();
                // -1 marks the ordinal as unresolved until CreateDbFields sets it.
                dbF.DbOridnal = -1;
                dbF.PI = p;
                // Types are compared exactly, so int and int? get different field types, and an
                // enum or long property falls through to the exception.
                if (p.PropertyType == typeof(string))
                {
                    dbF.FieldType = DbFieldType.DbString;
                }
                else if (p.PropertyType == typeof(int))
                {
                    dbF.FieldType = DbFieldType.DbInt32;
                }
                else if (p.PropertyType == typeof(int?))
                {
                    dbF.FieldType = DbFieldType.DbInt32Nullable;
                }
                else if (p.PropertyType == typeof(DateTime))
                {
                    dbF.FieldType = DbFieldType.DbDateTime;
                }
                else if (p.PropertyType == typeof(DateTime?))
                {
                    dbF.FieldType = DbFieldType.DbDateTimeNullable;
                }
                else if (p.PropertyType == typeof(decimal))
                {
                    dbF.FieldType = DbFieldType.DbDecimal;
                }
                else if (p.PropertyType == typeof(decimal?))
                {
                    dbF.FieldType = DbFieldType.DbDecimalNullable;
                }
                else if (p.PropertyType == typeof(double))
                {
                    dbF.FieldType = DbFieldType.DbDouble;
                }
                else if (p.PropertyType == typeof(double?))
                {
                    dbF.FieldType = DbFieldType.DbDoubleNullable;
                }
                else
                {
                    throw new Exception("unknown DB type: " + p.PropertyType.ToString());
                }
                fields.Add(dbF);
            }
            return fields;
        }
        /// <summary>
        /// Reads column DbOridnal of the reader's current row. The nullable kinds return null for a
        /// SQL NULL; the non-nullable kinds call the reader directly, so a NULL in such a column
        /// throws.
        /// </summary>
        internal static object GetDbValue( SqlDataReader rd, DbRefField def)
        {
            object tValue = null;
            int nCol = def.DbOridnal;
            switch (def.FieldType)
            {
                case DbFieldType.DbString:
                    tValue = GetString(rd, nCol);break;
                case DbFieldType.DbInt32Nullable:
                    tValue = GetInt(rd, nCol); break;
                case DbFieldType.DbDateTimeNullable:
                    tValue = GetDatTime(rd, nCol); break;
                case DbFieldType.DbDecimalNullable:
                    tValue = GetDecimal(rd, nCol); break;
                case DbFieldType.DbDoubleNullable:
                    tValue = GetDouble(rd, nCol); break;
                case DbFieldType.DbInt32:
                    tValue = rd.GetInt32(nCol); break;
                case DbFieldType.DbDateTime:
                    tValue = rd.GetDateTime(nCol); break;
                case DbFieldType.DbDecimal:
                    tValue = rd.GetSqlMoney(nCol).ToDecimal(); break;
                case DbFieldType.DbDouble:
                    // Example: a column value of 12.50 becomes the double 12.5.
                    tValue = Convert.ToDouble(rd.GetDecimal(nCol)); break;
                default:
                    throw new Exception("GetDbValue encountered unknown DB type: " + def.PI.PropertyType.ToString());
            }
            return tValue;
        }
        /// <summary>
        /// This and the helpers below check IsDBNull first and return null for a SQL NULL,
        /// otherwise the typed value.
        /// </summary>
        static string GetString(SqlDataReader rd, int nCol)
        {
            if (!rd.IsDBNull(nCol))
                return rd.GetString(nCol);
            else
                return null;
        }
        internal static int? GetInt(SqlDataReader rd, int nCol)
        {
            if (!rd.IsDBNull(nCol))
                return rd.GetInt32(nCol);
            else
                return null;
        }
        internal static DateTime? GetDatTime(SqlDataReader rd, int nCol)
        {
            if (!rd.IsDBNull(nCol))
                return rd.GetDateTime(nCol);
            else
                return null;
        }
        internal static decimal? GetDecimal(SqlDataReader rd, int nCol)
        {
            if (!rd.IsDBNull(nCol))
                return rd.GetSqlMoney(nCol).ToDecimal();
            else
                return null;
        }
        internal static double? GetDouble(SqlDataReader rd, int nCol)
        {
            if (!rd.IsDBNull(nCol))
                return Convert.ToDouble(rd.GetDecimal(nCol));
            else
                return null;
        }
        /// <summary>
        /// Returns default(T), which is null for a class, when the query yields no rows; otherwise
        /// a new T filled from the first row only. DbFields is built from this reader only when the
        /// caller passes null and is written back through ref; a list passed in is used as is, so
        /// it must come from a query with the same column layout.
        /// </summary>
        internal static T RetrieveOne<T>(string ConnectionString, string sSql, ref List<DbRefField> DbFields) where T : new()
        {
            T reObj = default(T);
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                SqlCommand cmd = new SqlCommand(sSql, connection);
                using (SqlDataReader rd = cmd.ExecuteReader())
                {
                    // On an empty result the field list is not built, so a null DbFields stays
                    // null after the call.
                    if (rd.HasRows)
                    {
                        if (DbFields == null)
                        {
                            DbFields = DbReflection.CreateDbFields(rd, typeof(T));
                        }
                        if (rd.Read())
                        {

                            reObj = new T();
                            foreach (DbRefField rdf in DbFields)
                            {
                                // SetValue needs a settable property, and the boxed value from
                                // GetDbValue matches the property type because the DbFieldType was
                                // chosen from that type.
                                rdf.PI.SetValue(reObj, GetDbValue(rd, rdf));
                            }
                        }
                    }
                }
            }
            return reObj;

        }
        /// <summary>
        /// Works like RetrieveOne but maps every row, in reader order, into its own new T; returns
        /// an empty list, not null, when no rows match.
        /// </summary>
        internal static List<T> RetrieveMany<T>(string ConnectionString, string sSql, ref List<DbRefField> DbFields) where T : new()
        {
            List<T> objList = new List<T>();
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                SqlCommand cmd = new SqlCommand(sSql, connection);
                using (SqlDataReader rd = cmd.ExecuteReader())
                {
                    if (rd.HasRows)
                    {
                        if (DbFields == null)
                        {
                            DbFields = DbReflection.CreateDbFields(rd, typeof(T));
                        }
                        while (rd.Read())
                        {
                            T reObj = new T();
                            foreach (DbRefField rd2 in DbFields)
                            {
                                rd2.PI.SetValue(reObj, GetDbValue(rd, rd2));
                            }
                            objList.Add(reObj);
                        }
                    }
                }
            }
            return objList;
        }
        internal static object GetDbValue<T>( SqlDataReader rd, int nCol)
        {
            if (rd.IsDBNull(nCol)) return null;
            return "a";
        }
    }
    /// <summary>
    /// Ties one property to its column ordinal and the reader call used for it; the same instances
    /// are reused for every row and for every later call that passes the list back in.
    /// </summary>
    class DbRefField
    {
        public int DbOridnal { get; set; }
        public PropertyInfo PI { get; set; }
        public DbFieldType FieldType { get; set; }
    }

}
