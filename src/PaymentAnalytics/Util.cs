/*
 * Holds fixed column layouts for five DataGridView tables (ISA interchange, 835 payment header,
 * claim, service line and adjustment) and applies one of them to a grid on request. The static
 * constructor fills each list once, and each Set*Columns method passes its list to setFormat.
 * setFormat hides every grid column, then reveals, orders, captions and formats only the ones
 * named in the list. HideColumns can hide more columns by name, so it has to run after the
 * matching Set*Columns call, because setFormat makes listed columns visible again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Calvirix.Hipaa.PaymentAnalytics
{
    /// <summary>
    /// Has only static members, and the lists are private, so callers reach them only through the
    /// Set*Columns methods.
    /// </summary>
    internal class Util
    {
        /// <summary>
        /// Each list is keyed by the grid column Name, and setFormat numbers the columns it finds
        /// by their position in the list, so reordering entries reorders the grid.
        /// </summary>
        static private List<ColumnDef> IsaTableColumns;
        static private List<ColumnDef> C835TableColumns;
        static private List<ColumnDef> ClaimTableColumns;
        static private List<ColumnDef> ServiceLineColumns;
        static private List<ColumnDef> AdjustmentColumns;
        /// <summary>
        /// Runs once before the first use of the class, so every Set*Columns call sees filled
        /// lists. A format of "c" shows a value as currency and "d" as a short date in the current
        /// culture. A misspelled Name is skipped by setFormat without error, which leaves that
        /// column hidden.
        /// </summary>
        static Util()
        {
            // FolderName, FileName, AuthorInfoQualifier, AuthorInfo, SecurityInfoQualifier, SecurityInfo,
            // SenderQualifier, Sender, ReceiverQualifier, Receiver, Date, Time
            // Standard, Version, ControlNumber, AckRequired, Usage, DataElementSeparator,
            // ComponentSeparator, GSCount, Created
            IsaTableColumns = new List<ColumnDef>
            {
                new ColumnDef ("FolderName", 0, "File Folder"),
                new ColumnDef ("FileName", 0, "File"),
                new ColumnDef ("AuthorInfoQualifier", 0, "Autho Qualifier"),
                new ColumnDef ("AuthorInfo", 0, "Authorization"),
                new ColumnDef ("SecurityInfoQualifier", 0, "Security Qualifir"),
                new ColumnDef ("SecurityInfo", 0, "Security"),
                new ColumnDef ("SenderQualifier", 0, "Sender Qualifier"),
                new ColumnDef ("Sender", 0, "Sender"),
                new ColumnDef ("ReceiverQualifier", 0, "Receiver Qualifier"),
                new ColumnDef ("Receiver", 0, "Receiver"),
                new ColumnDef ("Date", 0, "Date"),
                new ColumnDef ("Time", 0, "Time"),
                new ColumnDef ("Standard", 0, "Standard"),
                new ColumnDef ("Version", 0, "Version"),
                new ColumnDef ("ControlNumber", 0, "Control No."),
                new ColumnDef ("AckRequired", 0, "Ack"),
                new ColumnDef ("Usage", 0, "Usage"),
                new ColumnDef ("DataElementSeparator", 0, "DE Delimiter"),
                new ColumnDef ("ComponentSeparator", 0, "Comp Delimiter"),
                new ColumnDef ("GSCount", 0, "Functional Group No."),
                new ColumnDef ("Created", 0, "Created", "d")
            };
            // CheckOrEftNo, PaymentDate
            // TxnHandlingCode, PaymentAmount, CreditDebitCode, PaymentMethodCode, PaymentFormatCode,
            // PayerDFINumberQualifier, PayerDFINumber, PayerAccountNumberQualifier, PayerAccountNumber,
            // OriginatingCompanyID, OriginatingCompanySupplementalCode, PayeeDFINumberQualifier, PayeeDFINumber,
            // PayeeAccountNumberQualifier, PayeeAccountNumber
            C835TableColumns = new List<ColumnDef>
            {
                new ColumnDef ("CheckOrEftNo", 0, "Check or EFT No"),
                new ColumnDef ("PaymentDate", 0, "Payment Date"),
                new ColumnDef ("TxnHandlingCode", 0, "Handling Code"),
                new ColumnDef ("PaymentAmount", 0, "Paid Amount", "c"),
                new ColumnDef ("CreditDebitCode", 0, "C/D"),
                new ColumnDef ("PaymentMethodCode", 0, "Pay Method"),
                new ColumnDef ("PaymentFormatCode", 0, "Pay Format"),
                new ColumnDef ("PayerDFINumberQualifier", 0, "Payer DFI Q"),
                new ColumnDef ("PayerDFINumber", 0, "DFI No."),
                new ColumnDef ("PayerAccountNumberQualifier", 0, "Acc No. Q"),
                new ColumnDef ("PayerAccountNumber", 0, "Acc No."),
                new ColumnDef ("OriginatingCompanyID", 0, "Originating Co. ID"),
                new ColumnDef ("OriginatingCompanySupplementalCode", 0, "Supplemental Code"),
                new ColumnDef ("PayeeDFINumberQualifier", 0, "Payee DFI Q"),
                new ColumnDef ("PayeeDFINumber", 0, "DFP No."),
                new ColumnDef ("PayeeAccountNumberQualifier", 0, "Acc No. Q"),
                new ColumnDef ("PayeeAccountNumber", 0, "Acc No.")
            };
            // ChargeAmount, PaymentAmount, PatientResponsibleAmount, AllowedAmount,
            // PatientControlNo, ClaimStatusCode
            // PatientName, PatientID, InsuredName, InsuredID,
            // PayerClaimControlNumber
            // FacilityTypeCode, FrequencyCode,
            // DRGCode, DRGWeight, DischargeFraction,
            // ServiceStartDate, ServiceEndDate
            ClaimTableColumns = new List<ColumnDef>
            {
                new ColumnDef ("ChargeAmount", 0, "Charged", "c"),
                new ColumnDef ("PaymentAmount", 1, "Payment", "c"),
                new ColumnDef ("PatientResponsibleAmount", 2, "Patient Responsible", "c"),
                new ColumnDef ("AllowedAmount", 3, "Allowed Amount", "c"),
                new ColumnDef ("PatientControlNo", 4, "Patient No."),
                new ColumnDef ("ClaimStatusCode", 5, "Claim Status"),
                new ColumnDef ("PatientName", 8, "Patient"),
                new ColumnDef ("PatientID", 8, "Patient ID"),
                new ColumnDef ("InsuredName", 8, "Insured"),
                new ColumnDef ("InsuredID", 8, "Insured ID"),
                new ColumnDef ("PayerClaimControlNumber", 6, "Payer Control No."),
                new ColumnDef ("FacilityTypeCode", 7, "Facility Code"),
                new ColumnDef ("FrequencyCode", 8, "Frequency"),
                new ColumnDef ("DRGCode", 9, "DRG Code"),
                new ColumnDef ("DRGWeight", 10, "DRG Weight"),
                new ColumnDef ("DischargeFraction", 10, "Discharge Fraction"),
                new ColumnDef ("ServiceStartDate", 11, "Service Start"),
                new ColumnDef ("ServiceEndDate", 12, "End Date")
            };
            // HCPCS, Modifiers,
            // ChargedAmount, PaymentAmount, NubcRevenueCode, PaidUoS,
            // ServiceStartDate, ServiceEndDate,
            // OriginalHCPCS, OriginalModifiers, OriginalUoS
            ServiceLineColumns = new List<ColumnDef>
            {
                new ColumnDef ("HCPCS", 0, "HCPCS"),
                new ColumnDef ("Modifiers", 1, "Modifier 1-4"),
                new ColumnDef ("ChargedAmount", 2, "Charged", "c"),
                new ColumnDef ("PaymentAmount", 3, "Paid", "c"),
                new ColumnDef ("NubcRevenueCode", 4, "NUBC"),
                new ColumnDef ("PaidUoS", 5, "Paid UoS"),
                new ColumnDef ("ServiceStartDate", 6, "Service Start"),
                new ColumnDef ("ServiceEndDate", 12, "End Date"),
                new ColumnDef ("OriginalHCPCS", 0, "Original HCPCS"),
                new ColumnDef ("OriginalModifiers", 0, "Modifier 1-4"),
                new ColumnDef ("OriginalUoS", 0, "Origianl UoS")
            };
            // GroupCode, ReasonCode, Amount 
            AdjustmentColumns = new List<ColumnDef>
            {
                new ColumnDef ("GroupCode", 0, "Group"),
                new ColumnDef ("ReasonCode", 0, "Reason"),
                new ColumnDef ("Amount", 0, "Amount", "c")
            };
        }

        /// <summary>
        /// Describes one grid column: the column Name to look up, the header Caption, and an
        /// optional .NET format string, with Visible defaulting to true.
        /// </summary>
        private class ColumnDef
        {
            public string Name { get; set; }
            public int DisplayIndex { get; set; }
            public string Caption { get; set; }
            public bool Visible { get; set; }
            /// <summary>
            /// Null or empty means setFormat leaves the column's DefaultCellStyle.Format as it was.
            /// </summary>
            public string Format { get; set; }

            /// <summary>
            /// Format and visibility are optional parameters, so most entries pass only name, index
            /// and caption.
            /// </summary>
            public ColumnDef (string n, int index, string c, string f = null, bool v = true)
            {
                Name = n;
                DisplayIndex = index;
                Caption = c;
                Visible = v;
                Format = f;

            }
        }

        /// <summary>
        /// Each Set*Columns wrapper applies one fixed list. The grid must already have its columns,
        /// for example from data binding, or nothing is shown.
        /// </summary>
        internal static void SetIsaColumns(DataGridView dgv)
        {
            setFormat(dgv, IsaTableColumns);
        }
        internal static void SetC835Columns(DataGridView dgv)
        {
            setFormat(dgv, C835TableColumns);
        }
        internal static void SetClaimColumns(DataGridView dgv)
        {
            setFormat(dgv, ClaimTableColumns);
        }
        internal static void SetServiceLineColumns(DataGridView dgv)
        {
            setFormat(dgv, ServiceLineColumns);
        }
        internal static void SetAdjustmentColumns(DataGridView dgv)
        {
            setFormat(dgv, AdjustmentColumns);
        }


        /// <summary>
        /// Example: with a list A, B, C on a grid holding C, X and A, X is hidden, A gets
        /// DisplayIndex 0, C gets 1, and B is skipped.
        /// </summary>
        private static void setFormat(DataGridView dgv, List<ColumnDef> def)
        {
            // Hiding everything first means any grid column absent from the list stays hidden,
            // including columns left visible by an earlier layout.
            foreach (DataGridViewColumn column in dgv.Columns)
                column.Visible = false;
            // cnt counts only matched definitions, so display indexes stay contiguous from 0 even
            // when some list names are missing from the grid.
            int cnt = 0;
            for(int i=0; i<def.Count; i++)
            {
                var pDef = def[i];
                if(dgv.Columns.Contains(pDef.Name))
                {
                    DataGridViewColumn column = dgv.Columns [pDef.Name];
                    column.DisplayIndex = cnt++;
                    column.Visible = true;
                    column.HeaderText = pDef.Caption;
                    // An empty format leaves any format the column already had in place, so
                    // applying a different layout to the same grid can keep an earlier format.
                    if(!string.IsNullOrEmpty(pDef.Format))
                    {
                        column.DefaultCellStyle.Format = pDef.Format;
                    }
                }
            }
        }

        /// <summary>
        /// Hides columns whose Name matches an entry regardless of case. Unknown names have no
        /// effect, and columns that are not named keep their current visibility.
        /// </summary>
        internal static void HideColumns(DataGridView dgv, string [] aColumn)
        {
            // Upper-cases the caller's array in place, so the caller sees its entries changed
            // afterward. A null entry throws NullReferenceException here.
            for (int i = 0; i < aColumn.Count(); i++)
            {
                aColumn[i] = aColumn[i].ToUpper();
            }
            foreach (DataGridViewColumn column in dgv.Columns)
            {
                // Both sides go through ToUpper in the current culture, which is what makes the
                // match case-insensitive.
                string col = column.Name.ToUpper();
                // This is the LINQ Contains extension on the array, which scans every entry for
                // each grid column.
                if (aColumn.Contains(col))
                {
                    column.Visible = false;
                }
            }
        }
    }
}
