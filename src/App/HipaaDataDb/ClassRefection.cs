using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
    /// <summary>
    /// Turns the data model's objects into insert fields, and lists the model's types.
    /// </summary>
    static class ClassRefection
    {
        /// <summary>
        /// The simple property types and the column type each is sent as.
        /// </summary>
        static readonly Dictionary<Type, SqlDbType> _SqlTypes = new Dictionary<Type, SqlDbType>
        {
            { typeof(string), SqlDbType.VarChar },
            { typeof(char), SqlDbType.Char },
            { typeof(int), SqlDbType.Int },
            { typeof(short), SqlDbType.SmallInt },
            { typeof(long), SqlDbType.BigInt },
            { typeof(bool), SqlDbType.Bit },
            { typeof(decimal), SqlDbType.Decimal },
            { typeof(double), SqlDbType.Float },
            { typeof(DateTime), SqlDbType.DateTime }
        };

        /// <summary>
        /// One field per public property of a simple type (or its nullable form), named as the
        /// property and filled through DbField.Convert. Lists, objects and fields are left out.
        /// </summary>
        internal static List<DbField> GetProperties<T>(T HipaaObject)
        {
            List<DbField> fields = new List<DbField>();
            foreach (PropertyInfo p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                if (p.GetIndexParameters().Length == 0 && _SqlTypes.ContainsKey(t))
                    fields.Add(new DbField(p.Name) { FieldType = _SqlTypes[t] });
            }
            DbField.Convert(HipaaObject, fields);
            return fields;
        }

        /// <summary>
        /// Lists every public type of the data model, one line a type followed by its properties
        /// and fields.
        /// </summary>
        internal static string HipaaDataTypes()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Type t in typeof(Calvirix.Hipaa.Data.USName).Assembly.GetExportedTypes()
                .Where(x => x.Namespace != null && x.Namespace.StartsWith("Calvirix.Hipaa.Data")).OrderBy(x => x.FullName))
            {
                sb.AppendLine(t.FullName);
                foreach (PropertyInfo p in t.GetProperties())
                    sb.AppendLine("    " + p.Name + ": " + p.PropertyType.Name);
                foreach (FieldInfo f in t.GetFields())
                    sb.AppendLine("    " + f.Name + ": " + f.FieldType.Name);
            }
            return sb.ToString();
        }
    }
}
