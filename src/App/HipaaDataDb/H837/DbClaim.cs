/*
 * Writes all claims of one patient into the Claims table and its child tables, and reads Claims
 * rows back. For each claim, Post first inserts the referenced providers through DbProvider.Post.
 * It chooses which providers by whether the claim is a professional (ClaimP) or institutional
 * (ClaimI) claim. It then inserts the Claims row with those provider IDs and the columns for that
 * claim type. The returned claim ID keys the other subscribers, diagnosis codes, service lines,
 * generic EDI segments and notes, and post837P or post837I add the segments that belong to one
 * claim type only. DbClaim itself is the row shape that DbReflection fills on retrieve.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.Data.H837;
using System.Data;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    public class DbClaim
    {
        /// <summary>
        /// Shared by both retrieve methods through the ref argument to DbReflection.
        /// </summary>
        static List<DbRefField> _DbFields;
        public int ID { get; set; }
        public int PatientID { get; set; }
        /// <summary>
        /// Provider keys from here through OtherOperatingPhysicianID are null for roles a claim
        /// does not fill. Post never sets the ambulance, supervising or primary-care roles for an
        /// institutional claim, and never sets the attending or operating roles for a professional
        /// claim.
        /// </summary>
        public int? ReferringProviderID { get; set; }
        public int? ReferringPrimaryCareID { get; set; }
        public int? RenderingProviderID { get; set; }
        public int? ServiceFacilityID { get; set; }
        public int? SupervisingProviderID { get; set; }
        public int? AmbulancePickUpLocationID { get; set; }
        public int? AmbulanceDropOffLocationID { get; set; }
        public int? AttendingProviderID { get; set; }
        public int? OperatingPhysicianID { get; set; }
        public int? OtherOperatingPhysicianID { get; set; }

        public string PatientControlNo { get; set; }
        public decimal? TotalCharge { get; set; }
        public string FacilityCodeQualifier { get; set; }
        public string FacilityCode { get; set; }
        public string ClaimFrequency { get; set; }
        public string ProviderSignature { get; set; }
        public string ProviderAcceptAssigment { get; set; }
        public string BenefitAssignment { get; set; }
        public string ROI { get; set; }
        public string PatientSignature { get; set; }
        public string RelatedCauseCode1 { get; set; }
        public string RelatedCauseCode2 { get; set; }
        public string RelatedCauseCode3 { get; set; }
        public string AutoAccidentStateCode { get; set; }
        public string AutoAccidentCountryCode { get; set; }
        public string SpecialProgram { get; set; }
        public string DelayReason { get; set; }
        public decimal? PatientPaid { get; set; }
        public string MedicalRecordNo { get; set; }
        public string AutoAccidentState { get; set; }
        public string AdmissionTypeCode { get; set; }
        public string AdmissionSourceCode { get; set; }
        public string PatientStatusCode { get; set; }
        public string DischargedDateTimeFormat { get; set; }
        //Claim Dates
        public DateTime? CurrentDate { get; set; }
        public DateTime? DisabledFromDate { get; set; }
        public DateTime? DisableToDate { get; set; }
        public DateTime? HospitalizationFromDate { get; set; }
        public DateTime? HospitalizationToDate { get; set; }
        public DateTime? StatementBeginDate { get; set; }
        public DateTime? StatementEndDate { get; set; }
        public DateTime? DischargedDateTime { get; set; }
        public string AdmissionDateTimeFormat { get; set; }
        public DateTime? AdmissionDateTime { get; set; }
        public DateTime? RepricerDate { get; set; }
        public DateTime Created { get; set; }
        #region Post
        /// <summary>
        /// Each claim runs in a fixed order: provider rows, then the Claims row, then the children
        /// that need its ID. Whatever DbProvider.Post returns, including null, goes straight into
        /// the matching column. Unlike the billing provider path, no exception is raised here.
        /// </summary>
        internal static void Post(int patientID, ICollection<Claim> Claims, DbCtx ctx)
        {
            foreach (var claim in Claims)
            {
                // Declared inside the loop so every claim starts with all ten provider IDs null,
                // and no ID from an earlier claim carries over.
                int? RefProvId = null;
                int? RefPrimCareId = null;
                int? RenderingProviderId = null;
                int? ServiceFacilityId = null;
                int? SupervisorId = null;
                int? PickUpId = null;
                int? DropOffId = null;
                int? AttendingId = null;
                int? OperatingId = null;
                int? OtherOperatingId = null;

                // ClaimP posts seven provider roles and ClaimI posts six. Rendering provider,
                // service facility and referring provider are common to both and land in the same
                // columns.
                if (claim is ClaimP)
                {
                    ClaimP cp = claim as ClaimP;
                    RefProvId = DbProvider.Post(cp.ReferringProvider, ctx);
                    RefPrimCareId = DbProvider.Post(cp.ReferringPrimaryCare, ctx);
                    RenderingProviderId = DbProvider.Post(cp.RenderingProvider, ctx);
                    ServiceFacilityId = DbProvider.Post(cp.ServiceFacility, ctx);
                    SupervisorId = DbProvider.Post(cp.SupervisingProvider, ctx);
                    PickUpId = DbProvider.Post(cp.AmbulancePickUpLocation, ctx);
                    DropOffId = DbProvider.Post(cp.AmbulanceDropOffLocation, ctx);
                }
                else if (claim is ClaimI)
                {
                    ClaimI ci = claim as ClaimI;
                    AttendingId = DbProvider.Post(ci.AttendingProvider, ctx);
                    OperatingId = DbProvider.Post(ci.OperatingPhysician, ctx);
                    OtherOperatingId = DbProvider.Post(ci.OtherOperatingPhysician, ctx);
                    RenderingProviderId = DbProvider.Post(ci.RenderingProvider, ctx);
                    ServiceFacilityId = DbProvider.Post(ci.ServiceFacility, ctx);
                    RefProvId = DbProvider.Post(ci.ReferringProvider, ctx);
                }
                else
                {
                    // error
                }

                // These columns are written for every claim type. The claim's PatientAmountPaid is
                // stored in the PatientPaid column.
                List<DbField> Params = new List<DbField>();
                Params.Add(new DbField("PatientID", patientID, SqlDbType.Int, false));
                Params.Add(new DbField("PatientControlNo", claim.PatientControlNo, SqlDbType.VarChar, true));
                Params.Add(new DbField("TotalCharge", claim.TotalCharge, SqlDbType.Money, true));
                Params.Add(new DbField("FacilityCodeQualifier", claim.FacilityCodeQualifier, SqlDbType.Char, true));
                Params.Add(new DbField("FacilityCode", claim.FacilityCode, SqlDbType.Char, true));
                Params.Add(new DbField("ClaimFrequency", claim.ClaimFrequency, SqlDbType.Char, true));
                Params.Add(new DbField("ProviderSignature", claim.ProviderSignature, SqlDbType.VarChar, true));
                Params.Add(new DbField("ProviderAcceptAssigment", claim.ProviderAcceptAssigment, SqlDbType.VarChar, true));
                Params.Add(new DbField("BenefitAssignment", claim.BenefitAssignment, SqlDbType.VarChar, true));
                Params.Add(new DbField("ROI", claim.ROI, SqlDbType.VarChar, true));
                Params.Add(new DbField("PatientSignature", claim.PatientSignature, SqlDbType.VarChar, true));
                Params.Add(new DbField("DelayReason", claim.DelayReason, SqlDbType.VarChar, true));
                Params.Add(new DbField("MedicalRecordNo", claim.MedicalRecordNo, SqlDbType.VarChar, true));
                Params.Add(new DbField("PatientPaid", claim.PatientAmountPaid, SqlDbType.Money, true));
                Params.Add(new DbField("DischargedDateTimeFormat", claim.DischargedDateTimeFormat, SqlDbType.Char, true));
                Params.Add(new DbField("DischargedDateTime", claim.DischargedDateTime, SqlDbType.DateTime, true));
                Params.Add(new DbField("AdmissionDateTimeFormat", claim.AdmissionDateTimeFormat, SqlDbType.Char, true));
                Params.Add(new DbField("AdmissionDateTime", claim.AdmissionDateTime, SqlDbType.DateTime, true));
                Params.Add(new DbField("RepricerDate", claim.RepricerDate, SqlDbType.DateTime, true));
                Params.Add(new DbField("AutoAccidentState", claim.AutoAccidentState, SqlDbType.VarChar, true));
                // _837P
                if (claim is ClaimP)
                {
                    // These values are read from the base claim object but are written only for
                    // professional claims. An institutional insert leaves these columns out
                    // entirely.
                    Params.Add(new DbField("RelatedCauseCode1", claim.RelatedCauseCode1, SqlDbType.VarChar, true));
                    Params.Add(new DbField("RelatedCauseCode2", claim.RelatedCauseCode2, SqlDbType.VarChar, true));
                    Params.Add(new DbField("RelatedCauseCode3", claim.RelatedCauseCode3, SqlDbType.VarChar, true));
                    Params.Add(new DbField("AutoAccidentStateCode", claim.AutoAccidentStateCode, SqlDbType.VarChar, true));
                    Params.Add(new DbField("AutoAccidentCountryCode", claim.AutoAccidentCountryCode, SqlDbType.VarChar, true));
                    Params.Add(new DbField("SpecialProgram", claim.SpecialProgram, SqlDbType.VarChar, true));
                }
                else if (claim is ClaimI)
                {
                    // Institutional-only values need the cast because they are read from ClaimI
                    // rather than from the base claim.
                    ClaimI ci = claim as ClaimI;
                    Params.Add(new DbField("AdmissionTypeCode", ci.AdmissionTypeCode, SqlDbType.Char, true));
                    Params.Add(new DbField("AdmissionSourceCode", ci.AdmissionSourceCode, SqlDbType.Char, true));
                    Params.Add(new DbField("PatientStatusCode", ci.PatientStatusCode, SqlDbType.Char, true));
                    Params.Add(new DbField("StatementBeginDate", ci.StatementBeginDate, SqlDbType.DateTime, true));
                    Params.Add(new DbField("StatementEndDate", ci.StatementEndDate, SqlDbType.DateTime, true));
                }
                
                // All ten provider key columns are always included, so roles the claim type does
                // not use are written as null.
                Params.Add(new DbField("ReferringProviderID", RefProvId, SqlDbType.Int, true));
                Params.Add(new DbField("ReferringPrimaryCareID", RefPrimCareId, SqlDbType.Int, true));
                Params.Add(new DbField("RenderingProviderID", RenderingProviderId, SqlDbType.Int, true));
                Params.Add(new DbField("ServiceFacilityID", ServiceFacilityId, SqlDbType.Int, true));
                Params.Add(new DbField("SupervisingProviderID", SupervisorId, SqlDbType.Int, true));
                Params.Add(new DbField("AmbulancePickUpLocationID", PickUpId, SqlDbType.Int, true));
                Params.Add(new DbField("AmbulanceDropOffLocationID", DropOffId, SqlDbType.Int, true));
                Params.Add(new DbField("AttendingProviderID", AttendingId, SqlDbType.Int, true));
                Params.Add(new DbField("OperatingPhysicianID", OperatingId, SqlDbType.Int, true));
                Params.Add(new DbField("OtherOperatingPhysicianID", OtherOperatingId, SqlDbType.Int, true));
                // DAL.Insert returns the new claim's ID. Every child write below uses it as its
                // parent key, so none of them can move above this line.
                int ClaimID = DAL.Insert("Claims", Params, ctx);
                     // Other subscribers receive the whole claim rather than a single list, so
                     // DbOtherSubscriber chooses what it reads.
                     DbOtherSubscriber.Post(ClaimID, claim, ctx);
                     DbDiagCode.Post(ClaimID, claim.DiagCodes, ctx);
                    DbServiceLine.Post(ClaimID, claim.ServiceLines, ctx);

                    // Each repeating segment list writes one ClaimSegments row per segment, keyed
                    // by ClaimID. Single segments such as CN1 and HCP use the same overload, which
                    // returns without writing when the segment is null, so absent segments leave
                    // no row.
                    foreach (var segment in claim.DTPs)
                    {
                        DbEdiSegment.Post("ClaimSegments", "ClaimID", ClaimID, segment, ctx);
                    }
                    foreach (var segment in claim.PWKs)
                    {
                        DbEdiSegment.Post("ClaimSegments", "ClaimID", ClaimID, segment, ctx);
                    }
                    DbEdiSegment.Post("ClaimSegments", "ClaimID", ClaimID, claim.CN1, ctx);
                    foreach (var segment in claim.REFs)
                    {
                        DbEdiSegment.Post("ClaimSegments", "ClaimID", ClaimID, segment, ctx);
                    }
                    foreach (var segment in claim.K3s)
                    {
                        DbEdiSegment.Post("ClaimSegments", "ClaimID", ClaimID, segment, ctx);
                    }
                    // Notes go to their own ClaimNotes table, one row per entry in
                    // claim.Notes.Codes.
                    foreach (var note in claim.Notes.Codes)
                    {
                        DbNote.Post("ClaimNotes", "ClaimID", ClaimID, note, ctx);
                    }
                    DbEdiSegment.Post("ClaimSegments", "ClaimID", ClaimID, claim.HCP, ctx);
                    // Type-specific segments are appended after the common ones. A claim that is
                    // neither type gets none.
                    if (claim is ClaimP)
                    {
                        post837P(ClaimID, claim as ClaimP, ctx);
                    }
                    else if (claim is ClaimI)
                    {
                        post837I(ClaimID, claim as ClaimI, ctx);
                    }
            }
        }

        /// <summary>
        /// Writes the professional-only segments: CR1 and CR2 once each and CRCs one by one. A null
        /// segment writes no row.
        /// </summary>
        private static void post837P(int ClaimID, ClaimP claim, DbCtx ctx)
        {
            DbEdiSegment.Post("ClaimSegments", "ClaimID", ClaimID, claim.CR1, ctx);
            DbEdiSegment.Post("ClaimSegments", "ClaimID", ClaimID, claim.CR2, ctx);
            foreach (var segment in claim.CRCs)
            {
                DbEdiSegment.Post("ClaimSegments", "ClaimID", ClaimID, segment, ctx);
            }
        }

        /// <summary>
        /// An institutional claim carries a single CRC segment, which writes no row when null.
        /// </summary>
        private static void post837I(int ClaimID, ClaimI claim, DbCtx ctx)
        {
           DbEdiSegment.Post("ClaimSegments", "ClaimID", ClaimID, claim.CRC, ctx);
        }
       #endregion // Post
        #region Retrieve
        /// <summary>
        /// Returns the one row whose ID matches, mapped through the shared field list.
        /// </summary>
        public static DbClaim RetrieveOneByID(string ConnectionString, int ID)
        {
            string SQLText = "Select * From Claims where ID=" + ID.ToString();
            return DbReflection.RetrieveOne<DbClaim>(ConnectionString, SQLText, ref _DbFields);
        }
        /// <summary>
        /// Filters on PatientID, so it returns every claim of one patient rather than a claim by
        /// its own ID.
        /// </summary>
        public static List<DbClaim> RetrieveClaimsByID(string ConnectionString, int PatientID)
        {
            string SQLText = "Select * From Claims where PatientID=" + PatientID.ToString();
            return DbReflection.RetrieveMany<DbClaim>(ConnectionString, SQLText, ref _DbFields);
        }
        #endregion
    }
}
