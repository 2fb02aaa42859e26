/*
 * Defines three marker attributes: a table name and a foreign-key name for classes or structs,
 * each allowed at most once per type, and a nullability flag with minimum and maximum bounds for
 * properties.
 */
using System;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple =  false)]
    public class RdbTable : Attribute
    { 
    /// <summary>
    /// The name is kept in a private field with no accessor, so nothing outside the attribute can
    /// read it back.
    /// </summary>
    private string name;
        public RdbTable(string name)
        {
            this.name = name;
        }
    }
    [AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct, AllowMultiple = false)]
    public class RdbFK: Attribute
    {
        private string name;
        public RdbFK(string name)
        {
            this.name = name;
        }
    }
    [AttributeUsage(AttributeTargets.Property )]
    public class RdbSize : Attribute
    {
        public bool Nullable { get; set; }
        public int Min { get; set; }
        public int Max { get; set; }
        public RdbSize(bool nullable, int min, int max)
        {
            Nullable = nullable;  Min = min; Max = max;
        }
    }

}
