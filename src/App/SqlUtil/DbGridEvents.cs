/*
 * Holds the description of grid columns that map to database fields, and the data passed when a
 * grid selection is reported. Every column constructor chains to the parameterless one, so Nth,
 * DbField and Format are reset before the name-based overloads fill them in.
 */
using System;
using System.Windows.Forms;

namespace Calvirix.Hipaa.App.SqlUtil
{
    public class DbGridColumn
    {
        public int Nth { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public string Format { get; set; }
        public DbGridColumnType Type { get; set; }
        public string DbField { get; set; }
        public DbGridLinkedColumnType LinkedType { get; set; }

        /// <summary>
        /// Nth starts at zero, and DbField and Format start at null.
        /// </summary>
        public DbGridColumn()
        {
            DbField = null;
            Nth = 0;
            Format = null;
        }

        /// <summary>
        /// The name serves as the header text and as the database field, and the column defaults to
        /// a text box.
        /// </summary>
        public DbGridColumn(string name)
            : this()
        {
            Name = name;
            Text = Name;
            DbField = Name;
            Type = DbGridColumnType.TextBox;
        }

        public DbGridColumn(string name, string title)
            : this()
        {
            Name = name;
            Text = title;
            DbField = Name;
            Type = DbGridColumnType.TextBox;
        }

        /// <summary>
        /// Format is applied after the two-argument constructor has already set the name, title,
        /// field and text-box type.
        /// </summary>
        public DbGridColumn(string name, string title, string format)
            : this(name, title)
        {
            Format = format;
        }

        /// <summary>
        /// Only this overload sets LinkedType, so the others leave it at the enum's default value.
        /// </summary>
        public DbGridColumn(string name, string title, DbGridColumnType type, DbGridLinkedColumnType linkedType)
            : this()
        {
            Name = name;
            Text = title;
            DbField = Name;
            Type = type;
            LinkedType = linkedType;
        }
    }

    public class DbGridSelectionEventArg : EventArgs
    {
        public int RowIndex { get; set; }
        public int ColumnIndex { get; set; }
        public int ID { get; set; }
        public DbGridLinkedColumnType LinkedType { get; set; }
    }

    internal class DbGridEvents
    {
    }
}
