/*
 * Stores each service line of an 837 claim as a ServiceLines row under a claim ID, along with its
 * provider links, segments, notes and adjudications. For each line, Post first posts the provider
 * parties that fit the line's kind, professional (ServiceLineP) or institutional (ServiceLineI),
 * so their returned IDs can be written as columns. It then builds the field list, inserts the row,
 * and posts the child segments and notes keyed by the new row ID. Professional lines get extra
 * segments through postServiceLineP, and two note helpers copy one matching note into a column.
 */
using System.Collections.Generic;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.App.DbDAL;
using System.Data;
using Calvirix.Hipaa.App.HipaaDataDb.H837;
using Calvirix.Hipaa.Data;
using System.Data.SqlClient;
using Calvirix.Hipaa.Data.Segment;
using System;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    /// <summary>
    /// The instance properties describe one ServiceLines row, but the static methods below never
    /// read or set them; they work straight from the parsed ServiceLine objects.
    /// </summary>
    class DbServiceLine   
    {
        #region Public Properties
        public int ID { get; set; }
        public int ClaimID { get; set; }
        public int LineNumber { get; set; }
        public decimal? Charge { get; set; }
        public decimal? NonCoveredCharge { get; set; }
        public string UoMCode { get; set; }
        public double? Quantity { get; set; }
        public string NUBC { get; set; }
        public string ProcedureCodeQualifier { get; set; }
        public string ProcedureCode { get; set; }
        public string ProcedureCodeModifiers { get; set; }
        public string ProcedureCodeDescription { get; set; }
        public string ServiceDateFormat { get; set; }
        public DateTime? ServiceDate { get; set; }
        public DateTime? ServiceEndDate { get; set; }
        public string LineItemControlNo { get; set; }
        public string RepricedLineItemRefNo { get; set; }
        public string AdjustedRepricedLineItemRefNo { get; set; }
        public decimal? ServiceTax { get; set; }
        public decimal? FacilityTax { get; set; }
        public string NDC { get; set; }
        public double? DrugUnitCount { get; set; }
        public string DrugUOM { get; set; }
        public string PrescriptionNo { get; set; }
        public string NoteTPO { get; set; }
        public string NotePro { get; set; }
        public int? RenderingProviderID { get; set; }
        public int? PurchasedServiceProviderID { get; set; }
        public int? ServiceFacilityID { get; set; }
        public int? SupervisingProviderID { get; set; }
        public int? OrderingProviderID { get; set; }
        public int? ReferringProviderID { get; set; }
        public int? ReferringPrimaryCareID { get; set; }
        public int? AmbulancePickupLocationID { get; set; }
        public int? AmbulanceDropoffLocationID { get; set; }
        public int? OperatingPhysicianID { get; set; }
        public int? OtherOperatingPhysicianID { get; set; }

        public DateTime Created { get; set; }
        #endregion

        #region Public Functions

        /// <summary>
        /// Each line in sls is handled in full (row, segments, notes, adjudications) before the
        /// next one starts, and ClaimID is written into every row as its parent key. An empty list
        /// inserts nothing. A line of any other kind throws before its own providers are posted,
        /// but the lines before it in the list have already been inserted through ctx.
        /// </summary>
        internal static void Post(int ClaimID, List<ServiceLine> sls, DbCtx ctx)
        {
            foreach (ServiceLine sl in sls)
            {
                // These are declared inside the loop and start as null, so a provider link that
                // does not apply to this line's kind is written as NULL rather than carrying over
                // from the previous line.
                int? RenderingProviderID = null;
                int? PurchasedServiceProviderID = null;
                int? ServiceFacilityID = null;
                int? SupervisingProviderID = null;
                int? OrderingProviderID = null;
                int? ReferringProviderID = null;
                int? ReferringPrimaryCareID = null;
                int? AmbulancePickupLocationID = null;
                int? AmbulanceDropoffLocationID = null;
                int? OperatingPhysicianID = null;
                int? OtherOperatingPhysicianID = null;

                // Professional lines can carry nine provider parties, and the two
                // operating-physician IDs stay null. Each DbProvider.Post result becomes the
                // column value.
                if (sl is ServiceLineP)
                {
                    ServiceLineP slp = sl as ServiceLineP;

                    RenderingProviderID = DbProvider.Post(slp.RenderingProvider, ctx);
                    PurchasedServiceProviderID = DbProvider.Post(slp.PurchasedServiceProvider, ctx);
                    ServiceFacilityID = DbProvider.Post(slp.ServiceFacility, ctx);
                    SupervisingProviderID = DbProvider.Post(slp.SupervisingProvider, ctx);
                    OrderingProviderID = DbProvider.Post(slp.OrderingProvider, ctx);
                    ReferringProviderID = DbProvider.Post(slp.ReferringProvider, ctx);
                    ReferringPrimaryCareID = DbProvider.Post(slp.ReferringPrimaryCare, ctx);
                    AmbulancePickupLocationID = DbProvider.Post(slp.AmbulancePickUpLocation, ctx);
                    AmbulanceDropoffLocationID = DbProvider.Post(slp.AmbulanceDropOffLocation, ctx);
                }

                else if (sl is ServiceLineI)
                {
                    // Institutional lines use only four parties: operating, other operating,
                    // rendering and referring. The other seven IDs stay null.
                    ServiceLineI sli = sl as ServiceLineI;

                    OperatingPhysicianID = DbProvider.Post(sli.OperatingPhysician, ctx);
                    OtherOperatingPhysicianID = DbProvider.Post(sli.OtherOperatingPhysician, ctx);

                    RenderingProviderID = DbProvider.Post(sli.RenderingProvider, ctx);
                    ReferringProviderID = DbProvider.Post(sli.ReferringProvider, ctx);
                }
                else
                    throw new Exception("Only 837P or 837I are supported.");

                // ClaimID and LineNumber are the only fields added with the nullable flag false;
                // every other field in this method passes true.
                List<DbField> dbFields = new List<DbField>();
                dbFields.Add(new DbField("ClaimID", ClaimID, SqlDbType.Int, false));
                dbFields.Add(new DbField("LineNumber", sl.LineNumber, SqlDbType.Int, false));

                dbFields.Add(new DbField("NUBC", sl.NUBC, SqlDbType.VarChar, true));
                // The four procedure-code fields are added only when a code object exists;
                // otherwise they are left out of the insert entirely rather than sent as null.
                // Modifiers2String flattens the modifiers into one string.
                if (sl.ProcedureCode != null)
                {
                    dbFields.Add(new DbField("ProcedureCodeQualifier", sl.ProcedureCode.Qualifier, SqlDbType.VarChar, true));
                    dbFields.Add(new DbField("ProcedureCode", sl.ProcedureCode.Code, SqlDbType.VarChar, true));
                    dbFields.Add(new DbField("ProcedureCodeModifiers", sl.ProcedureCode.Modifiers2String(), SqlDbType.VarChar, true));
                    dbFields.Add(new DbField("ProcedureCodeDescription", sl.ProcedureCode.Description, SqlDbType.VarChar, true));
                }
                // The source names differ from the column names: Charged goes to Charge,
                // ChargedNotCovered to NonCoveredCharge, and UnitCode to UoMCode.
                dbFields.Add(new DbField("Charge", sl.Charged, SqlDbType.Money, true));
                dbFields.Add(new DbField("NonCoveredCharge", sl.ChargedNotCovered, SqlDbType.Money, true));
                dbFields.Add(new DbField("UoMCode", sl.UnitCode, SqlDbType.Char, true));
                dbFields.Add(new DbField("Quantity", sl.Quantity, SqlDbType.Decimal, true));
                dbFields.Add(new DbField("ServiceDateFormat", sl.ServiceDateFormat, SqlDbType.VarChar, true));
                dbFields.Add(new DbField("ServiceDate", sl.ServiceDate, SqlDbType.DateTime, true));
                dbFields.Add(new DbField("ServiceEndDate", sl.ServiceEndDate, SqlDbType.DateTime, true));
                dbFields.Add(new DbField("LineItemControlNo", sl.LineItemControlNo, SqlDbType.VarChar, true));
                dbFields.Add(new DbField("RepricedLineItemRefNo", sl.RepricedLineItemRefNo, SqlDbType.VarChar, true));
                dbFields.Add(new DbField("AdjustedRepricedLineItemRefNo", sl.AdjustedRepricedLineItemRefNo, SqlDbType.VarChar, true));


                // All eleven provider columns are added whatever the line's kind, so a party the
                // kind does not use is still written, as null.
                dbFields.Add(new DbField("RenderingProviderID", RenderingProviderID, SqlDbType.Int, true));
                dbFields.Add(new DbField("PurchasedServiceProviderID", PurchasedServiceProviderID, SqlDbType.Int, true));
                dbFields.Add(new DbField("ServiceFacilityID", ServiceFacilityID, SqlDbType.Int, true));
                dbFields.Add(new DbField("SupervisingProviderID", SupervisingProviderID, SqlDbType.Int, true));
                dbFields.Add(new DbField("OrderingProviderID", OrderingProviderID, SqlDbType.Int, true));
                dbFields.Add(new DbField("ReferringProviderID", ReferringProviderID, SqlDbType.Int, true));
                dbFields.Add(new DbField("ReferringPrimaryCareID", ReferringPrimaryCareID, SqlDbType.Int, true));
                dbFields.Add(new DbField("AmbulancePickUpLocationID", AmbulancePickupLocationID, SqlDbType.Int, true));
                dbFields.Add(new DbField("AmbulanceDropOffLocationID", AmbulanceDropoffLocationID, SqlDbType.Int, true));
                dbFields.Add(new DbField("OperatingPhysicianID", OperatingPhysicianID, SqlDbType.Int, true));
                dbFields.Add(new DbField("OtherOperatingPhysicianID", OtherOperatingPhysicianID, SqlDbType.Int, true));

                // Drug fields are added only when drug data is present, and PrescriptionNo is
                // turned into text and left out when null. For example, a drug with no
                // prescription number writes NDC, DrugUnitCount and DrugUOM but no PrescriptionNo
                // field.
                if (sl.Drug != null)
                {
                    dbFields.Add(new DbField("NDC", sl.Drug.NDC, SqlDbType.VarChar, true));
                    dbFields.Add(new DbField("DrugUnitCount", sl.Drug.UnitCount, SqlDbType.Decimal, true));
                    dbFields.Add(new DbField("DrugUOM", sl.Drug.UoM, SqlDbType.VarChar, true));
                    if (sl.Drug.PrescriptionNo != null)
                        dbFields.Add(new DbField("PrescriptionNo", sl.Drug.PrescriptionNo.ToString(), SqlDbType.VarChar, true));
                }

                // The fields here depend on the kind: professional lines fill NoteTPO and NotePro,
                // while institutional lines fill ServiceTax, FacilityTax and NoteTPO. The earlier
                // if/else has already thrown for any other kind.
                if (sl is ServiceLineP)
                {
                    dbFields.Add(new DbField("NoteTPO", getNoteTPO(sl), SqlDbType.VarChar, true));
                    dbFields.Add(new DbField("NotePro", getNotePro(sl), SqlDbType.VarChar, true));
                }

                else if (sl is ServiceLineI)
                {
                    ServiceLineI sli = sl as ServiceLineI;

                    dbFields.Add(new DbField("ServiceTax", sli.ServiceTax, SqlDbType.Money, true));
                    dbFields.Add(new DbField("FacilityTax", sli.FacilityTax, SqlDbType.Money, true));

                    dbFields.Add(new DbField("NoteTPO", getNoteTPO(sl), SqlDbType.VarChar, true));
                }

                // The returned ID is the parent key for every child row written below, so all of
                // them must come after this insert.
                int ServiceLineID = DAL.Insert("ServiceLines", dbFields, ctx);

                // PWK, DTP and REF segments all go to the shared ServiceLineSegments table under
                // the ServiceLineID key.
                foreach (PWK x in sl.PWKs)
                    DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", ServiceLineID, x, ctx);

                foreach (DTP x in sl.DTPs)
                    DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", ServiceLineID, x, ctx);

                foreach (REF x in sl.REFs)
                    DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", ServiceLineID, x, ctx);

                // Every note code is also stored in ServiceLineNotes, so a TPO note ends up both
                // there and in the NoteTPO column.
                foreach (QuoteCode qc in sl.Notes.Codes)
                    DbNote.Post("ServiceLineNotes", "ServiceLineID", ServiceLineID, qc, ctx);

                DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", ServiceLineID, sl.HCP, ctx);

                if (sl is ServiceLineP)
                    postServiceLineP(sl as ServiceLineP, ServiceLineID, ctx); 

                // Adjudications are posted last, as a whole list keyed by this line's ID.
                DbLineAdjudication.Post(ServiceLineID, sl.LineAdjudications, ctx);
            }
        }

        /// <summary>
        /// Writes the segments found only on professional lines into the same ServiceLineSegments
        /// table: the single CR1, CR3, CN1 and PS1 segments, plus every item of the CRC, QTY, MEA
        /// and K3 lists, all keyed by servicelineID.
        /// </summary>
        private static void postServiceLineP(ServiceLineP slP, int servicelineID, DbCtx ctx)
        {
            DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, slP.CR1, ctx);
            DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, slP.CR3, ctx);

            foreach (CRC crc in slP.CRCs)
                DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, crc, ctx);

            foreach (QTY qty in slP.QTYs)
                DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, qty, ctx);

            foreach (MEA mea in slP.MEAs)
                DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, mea, ctx);

            DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, slP.CN1, ctx);

            foreach (K3 k3 in slP.K3s)
                DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, k3, ctx);

            DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, slP.PS1, ctx);
        }

        /// <summary>
        /// Returns the Code of the first note whose qualifier exactly equals TPO. Later TPO notes
        /// are ignored, and the result is null when sl is null or no note matches.
        /// </summary>
        private static string getNoteTPO(ServiceLine sl)
        {
            string ndt = null;
            if (sl != null)
            {
                foreach (QuoteCode q in sl.Notes.Codes)
                    if (q.Qualifier == "TPO")
                    {
                        ndt = q.Code;
                        break;
                    }
            }
            return ndt;
        }

        /// <summary>
        /// Returns the first note qualified ADD or DCP, whichever comes first, as its ToString()
        /// text rather than just its Code (getNoteTPO returns the Code). For example, notes [TPO,
        /// DCP, ADD] yield the DCP note. The result is null when nothing matches.
        /// </summary>
        private static string getNotePro(ServiceLine sl)
        {
            string ndt = null;
            if (sl != null)
            {
                foreach (QuoteCode q in sl.Notes.Codes)
                    if (q.Qualifier == "ADD" || q.Qualifier == "DCP")
                    {
                        ndt = q.ToString();
                        break;
                    }
            }
            return ndt;
        }


        #endregion
    }
}
