/*
 * Holds the SQL Server DDL for the tables that store parsed 835 remittance data, with one CREATE
 * TABLE statement per string. The posting classes in this namespace write rows into these tables
 * through DAL.Insert. Each column name here must match a field name those classes build, either
 * read by ClassRefection.GetProperties or added by hand, such as
 * ClaimPmts.CorrectPriorityPayerNameId. Rows link by identity IDs. Edi835 owns ClaimPmtGroups and
 * ProviderAdjustments, a group owns ClaimPmts, a claim owns ServiceLinePmts, and each
 * PmtAdjustments row hangs off either a claim or a service line.
 */
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.HipaaDataDb.H835
{
    /// <summary>
    /// Static holder for the table list; nothing in this class runs the statements. The text widths
    /// in ServiceLinePmts are the limits DbServiceLinePmt.Validate enforces before inserting, so
    /// changing one side means changing the other. These are char(2) for qualifiers and modifiers,
    /// varchar(48) for the code and varchar(80) for the description. In ClaimPmtGroups, TS3Present
    /// and TS2Present are NOT NULL bits with no default, so every group insert must supply both
    /// values.
    /// </summary>
    class Db835TableDefs
    {
        /// <summary>
        /// There are ten statements, ordered so that when run front to back each foreign key except
        /// EdiGS points at a table an earlier entry created. EntityNames, Providers and Payers come
        /// first, then Payees (Providers), Edi835 (Payers, Payees), ClaimPmtGroups, ClaimPmts
        /// (groups plus seven EntityNames columns), ServiceLinePmts, ProviderAdjustments and
        /// PmtAdjustments. No entry creates EdiGS, so that table must exist before Edi835 is
        /// created. Every table has an IDENTITY(1,1) clustered key named ID. Providers, Payers,
        /// Payees and Edi835 also get a Created column defaulting to getdate().
        /// </summary>
        internal static List<string> HipaaTables = new List<string>()
        {
                @"CREATE TABLE [dbo].[EntityNames](
				[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK__EntityNames] PRIMARY KEY CLUSTERED (ID ASC),
				[SegmentID] [varchar](max) NOT NULL,
				[EntityID] [varchar](max) NULL,
				[EntityType] [varchar](max) NULL,
				[Last] [varchar](max) NULL,
				[First] [varchar](max) NULL,
				[Middle] [varchar](max) NULL,
				[Suffix] [varchar](max) NULL,
				[IdCodeQualifier] [varchar](2) NULL,
				[IdCode] [varchar](80) NULL
				) ON [PRIMARY]",

                @"CREATE TABLE [dbo].[Providers](
				[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK__Providers] PRIMARY KEY CLUSTERED (ID ASC),
				[EntityID] [varchar](4) NOT NULL,
				[EntityType] [char](1) NOT NULL,
				[LastName] [varchar](50) NULL,
				[FirstName] [varchar](50) NULL,
				[MiddleName] [varchar](50) NULL,
				[SuffixName] [varchar](50) NULL,
				[NPIQualifier] [varchar](10) NULL,
				[NPI] [varchar](50) NULL,
				[SecondaryIDs] [varchar](50) NULL,
				[Address] [varchar](50) NULL,
				[Address2] [varchar](50) NULL,
				[City] [varchar](50) NULL,
				[State] [char](2) NULL,
				[Zip] [char](9) NULL,
				[TINQualifier] [char](3) NULL,
				[TIN] [varchar](50) NULL,
				[Contact] [varchar](150) NULL,
				[TaxonomyCode] [varchar](50) NULL,
				[Created] [datetime] NOT NULL CONSTRAINT [DF_Providers_Created]  DEFAULT (getdate())
				) ON [PRIMARY]",

                @"CREATE TABLE [dbo].[Payers](
				[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Payers] PRIMARY KEY CLUSTERED (ID ASC),
				[EntityType] [varchar](12) NULL,
				[Name] [varchar](100) NULL,
				[PayerIdQualifier] [varchar](10) NULL,
				[PayerID] [varchar](50) NULL,
				[SecondaryIDs] [varchar](50) NULL,
				[Address] [varchar](100) NULL,
				[Address2] [varchar](100) NULL,
				[City] [varchar](100) NULL,
				[State] [char](2) NULL,
				[Zip] [char](9) NULL,
				[Contacts] [varchar](256) NULL,
				[Created] [datetime] NOT NULL CONSTRAINT [DF__Payers__Created]  DEFAULT (getdate())
				) ON [PRIMARY]",

                @"CREATE TABLE [dbo].[Payees](
				[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Payees] PRIMARY KEY CLUSTERED (ID ASC),
				[ProviderID] [int] NULL CONSTRAINT [FK_Payees_Providers] FOREIGN KEY REFERENCES Providers(ID),
				[DeliveryMethod] [varchar](50) NULL,
				[DeliveryName] [varchar](50) NULL,
				[DeliveryNumber] [varchar](50) NULL,
				[Created] [datetime] NOT NULL CONSTRAINT [DF__Payees__Created]  DEFAULT (getdate())
				) ON [PRIMARY]",

                @"CREATE TABLE [dbo].[Edi835](
				[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Edi835] PRIMARY KEY CLUSTERED (ID ASC),
				[GSId] [int] NOT NULL CONSTRAINT [FK_Edi835_EdiGS_ID] FOREIGN KEY REFERENCES EdiGS(ID),

				[TSIdCode] [char](3) NOT NULL,
				[TSControlNo] [varchar](9) NOT NULL,
				[TSConventionReference] [char](35) NOT NULL,
				[TSSegmentCount] [int] NOT NULL,

				[PayerId] [int] NULL CONSTRAINT [FK_Edi835_PAYERS] FOREIGN KEY REFERENCES Payers(ID),
				[PayeeId] [int] NULL CONSTRAINT [FK_Edi835_PAYEES] FOREIGN KEY REFERENCES Payees(ID),

				[TxnHandlingCode] [varchar](max) NULL,
				[PaymentAmount] [decimal](18, 2) NULL,
				[CreditDebitCode] [varchar](max) NULL,
				[PaymentMethodCode] [varchar](max) NULL,
				[PaymentFormatCode] [varchar](max) NULL,
				[PayerDFINumberQualifier] [varchar](max) NULL,
				[PayerDFINumber] [varchar](max) NULL,
				[PayerAccountNumberQualifier] [varchar](max) NULL,
				[PayerAccountNumber] [varchar](max) NULL,
				[OriginatingCompanyID] [varchar](max) NULL,
				[OriginatingCompanySupplementalCode] [varchar](max) NULL,
				[PayeeDFINumberQualifier] [varchar](max) NULL,
				[PayeeDFINumber] [varchar](max) NULL,
				[PayeeAccountNumberQualifier] [varchar](max) NULL,
				[PayeeAccountNumber] [varchar](max) NULL,
				[PaymentDate] [datetime] NULL,
				[TraceTypeCode] [varchar](max) NULL,
				[CheckOrEftNo] [varchar](max) NULL,
				[PayerEIN] [varchar](max) NULL,
				[PayerSupplementalID] [varchar](max) NULL,

				[ReceiverID] [varchar](max) NULL,
				[VersionID] [varchar](max) NULL,

				[ProductionDate] [datetime] NULL,
				[Created] [datetime] NOT NULL CONSTRAINT [DF__Edi835__Created]  DEFAULT (getdate())
				) ON [PRIMARY]",

                @"CREATE TABLE [dbo].[ClaimPmtGroups] (
				[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_ClaimPmtGroups] PRIMARY KEY CLUSTERED (ID ASC),
				[Edi835Id] [int] NOT NULL CONSTRAINT [FK_ClaimPmtGroups_Edi835_ID] FOREIGN KEY(Edi835Id) REFERENCES Edi835(ID),
				[LineNumber] [int] NULL,

				[TS3Present] [bit] NOT NULL,
				[ProviderID] [varchar](max) NULL,
				[FacilityTypeCode] [varchar](max) NULL,
				[FiscalPeriod] [varchar](max) NULL,
				[TotalClaimCount] [decimal](18, 2) NULL,
				[TotalClaimCharge] [decimal](18, 2) NULL,
				[TotalMSPPayerAmount] [decimal](18, 2) NULL,
				[TotalNonLabChargeAmount] [decimal](18, 2) NULL,
				[TotalHCPCSReportedChargeAmount] [decimal](18, 2) NULL,
				[TotalHCPCSPayableAmount] [decimal](18, 2) NULL,
				[TotalProfessionalComponentAmount] [decimal](18, 2) NULL,
				[TotalMSPPatientLiabilityNetAmount] [decimal](18, 2) NULL,
				[TotalPatientReimbursementAmount] [decimal](18, 2) NULL,
				[TotalPIPClaimCount] [varchar](max) NULL,
				[TotalPIPAdjustmentAmount] [decimal](18, 2) NULL,

				[TS2Present] [bit] NOT NULL,
				[TS201] [decimal](18, 2) NULL,
				[TS202] [decimal](18, 2) NULL,
				[TS203] [decimal](18, 2) NULL,
				[TS204] [decimal](18, 2) NULL,
				[TS205] [decimal](18, 2) NULL,
				[TS206] [decimal](18, 2) NULL,
				[TS207] [decimal](18, 2) NULL,
				[TS208] [decimal](18, 2) NULL,
				[TS209] [decimal](18, 2) NULL,
				[TS210] [decimal](18, 2) NULL,
				[TS211] [decimal](18, 2) NULL,
				[TS212] [decimal](18, 2) NULL,
				[TS213] [decimal](18, 2) NULL,
				[TS214] [decimal](18, 2) NULL,
				[TS215] [decimal](18, 2) NULL,
				[TS216] [decimal](18, 2) NULL,
				[TS217] [decimal](18, 2) NULL,
				[TS218] [decimal](18, 2) NULL,
				[TS219] [decimal](18, 2) NULL
				) ON [PRIMARY]",

                @"CREATE TABLE [dbo].[ClaimPmts](
				[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_ClaimPmts] PRIMARY KEY CLUSTERED (ID ASC),
				[ClaimPmtGroupId] [int] NOT NULL CONSTRAINT [FK_ClaimPmts_ClaimPmtGroups_ID] FOREIGN KEY(ClaimPmtGroupId) REFERENCES ClaimPmtGroups(ID),

				[PatientControlNo] [varchar](max) NULL,
				[ClaimStatusCode] [varchar](max) NULL,
				[ChargeAmount] [decimal](18, 2) NULL,
				[PaymentAmount] [decimal](18, 2) NULL,
				[PatientResponsibleAmount] [decimal](18, 2) NULL,

				[FilingCode] [varchar](max) NULL,
				[PayerClaimControlNumber] [varchar](max) NULL,
				[FacilityTypeCode] [varchar](max) NULL,
				[FrequencyCode] [varchar](max) NULL,

				[DRGCode] [varchar](max) NULL,
				[DRGWeight] [decimal](18, 2) NULL,
				[DischargeFraction] [decimal](18, 2) NULL,

				[AllowedAmount] [decimal](18, 2) NULL,

				[PatientNameId] [int] NULL CONSTRAINT [FK_ClaimPmts_PatientNameId_EntityName_Id] FOREIGN KEY REFERENCES EntityNames(ID),
				[InsuredNameId] [int] NULL CONSTRAINT [FK_ClaimPmts_InsuredNameId_EntityName_Id] FOREIGN KEY REFERENCES EntityNames(ID),
				[CorrectedPatientOrInsuredNameId] [int] NULL CONSTRAINT [FK_ClaimPmts_CorrectedPatientOrInsuredNameId_EntityName_Id] FOREIGN KEY REFERENCES EntityNames(ID),
				[ProviderNameId] [int] NULL CONSTRAINT [FK_ClaimPmts_ProviderNameId_EntityName_Id] FOREIGN KEY REFERENCES EntityNames(ID),
				[CrossoverCarrierNameId] [int] NULL CONSTRAINT [FK_ClaimPmts_CrossoverCarrierNameId_EntityName_Id] FOREIGN KEY REFERENCES EntityNames(ID),
				[CorrectPriorityPayerNameId] [int] NULL CONSTRAINT [FK_ClaimPmts_CorrectPriorityPayerNameId_EntityName_Id] FOREIGN KEY REFERENCES EntityNames(ID),
				[OtherSubscriberNameId] [int] NULL CONSTRAINT [FK_ClaimPmts_OtherSubscriberNameId_EntityName_Id] FOREIGN KEY REFERENCES EntityNames(ID),

				[RemarkCodes] [varchar](max) NULL,

				[ServiceStartDate] [datetime] NULL,
				[ServiceEndDate] [datetime] NULL,

				[Contacts] [varchar](max) NULL,

				[REFs] [varchar](max) NULL,
				[DTMs] [varchar](max) NULL,
				[AMTs] [varchar](max) NULL,
				[QTYs] [varchar](max) NULL,

				[CoveredDayOrVisitCount] [decimal](18, 2) NULL,
				[PPSOutlierAmt] [decimal](18, 2) NULL,
				[LifetimePsychiatricDayCount] [decimal](18, 2) NULL,
				[DRGAmt] [decimal](18, 2) NULL,

				[ClaimDisproportionalShareAmt] [decimal](18, 2) NULL,
				[MSPPassThruAmt] [decimal](18, 2) NULL,
				[PPSCapitalAmt] [decimal](18, 2) NULL,
				[PPSDRG_FederalCapitalAmt] [decimal](18, 2) NULL,
				[PPSDRG_HospitalCapitalAmt] [decimal](18, 2) NULL,
				[PPSDRG_DisproportioanlCapitalAmt] [decimal](18, 2) NULL,
				[OldCapitalAmt] [decimal](18, 2) NULL,
				[PPSCapitalIMEAmt] [decimal](18, 2) NULL,
				[PPSHospitalDRGAmt] [decimal](18, 2) NULL,
				[CostReportDayCount] [decimal](18, 2) NULL,
				[PPSFederalDRGAmt] [decimal](18, 2) NULL,
				[PPSCapitalOutlierAmt] [decimal](18, 2) NULL,
				[PPSIndirectTeachingAmt] [decimal](18, 2) NULL,
				[InNonPayableProfessionalAmt] [decimal](18, 2) NULL,
				[PPSCapitalExceptionAmt] [decimal](18, 2) NULL,
				
				[ReimburseRate] [decimal](18, 2) NULL,
				[HcpcsPayableAmt] [decimal](18, 2) NULL,
				[EsrdPaymentAmt] [decimal](18, 2) NULL,
				[OutNonPayableProfessionalAmt] [decimal](18, 2) NULL

				) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]",

                @"CREATE TABLE [dbo].[ServiceLinePmts](
				[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_ServiceLinePmts] PRIMARY KEY CLUSTERED (ID ASC),
				[ClaimPmtId] [int] NOT NULL CONSTRAINT [FK_ServiceLinePmts_ClaimPmts_ID] FOREIGN KEY REFERENCES ClaimPmts(ID),

				[AdjudicatedPC_Qualifier] [char](2) NULL,
				[AdjudicatedPC_Code] [varchar](48) NULL,
				[AdjudicatedPC_Modifier1] [char](2) NULL,
				[AdjudicatedPC_Modifier2] [char](2) NULL,
				[AdjudicatedPC_Modifier3] [char](2) NULL,
				[AdjudicatedPC_Modifier4] [char](2) NULL,
				[AdjudicatedPC_Description] [varchar](80) NULL,

				[ChargedAmount] [decimal](18, 2) NULL,
				[PaymentAmount] [decimal](18, 2) NULL,
				[NubcRevenueCode] [varchar](max) NULL,
				[PaidUoS] [decimal](18, 2) NULL,
				
				[OriginalPC_Qualifier] [char](2) NULL,
				[OriginalPC_Code] [varchar](48) NULL,
				[OriginalPC_Modifier1] [char](2) NULL,
				[OriginalPC_Modifier2] [char](2) NULL,
				[OriginalPC_Modifier3] [char](2) NULL,
				[OriginalPC_Modifier4] [char](2) NULL,
				[OriginalPC_Description] [varchar](80) NULL,
				[OriginalUoS] [decimal](18, 2) NULL,
				
				[ServiceStartDate] [datetime] NULL,
				[ServiceEndDate] [datetime] NULL,

				[LineControlNo] [varchar](max) NULL,
				[AllowedAmount] [decimal](18, 2) NULL,
				[RemarkCodes] [varchar](max) NULL,

				[REFs] [varchar](max) NULL,
				[AMTs] [varchar](max) NULL,
				[QTYs] [varchar](max) NULL
				) ON [PRIMARY]",

                @"CREATE TABLE [dbo].[ProviderAdjustments](
				[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_ProviderAdjustments] PRIMARY KEY CLUSTERED (ID ASC),
				[Edi835Id] [int] NOT NULL CONSTRAINT [FK_ProviderAdjustments_Edi835_ID] FOREIGN KEY REFERENCES Edi835 (ID),

				[ProviderNPI] [varchar](max) NULL,
				[FiscalPeriod] [varchar](max) NULL,

				[Reason] [varchar](max) NULL,
				[AdjustmentID] [varchar](max) NULL,
				[Amount] [decimal](18, 2) NULL
				) ON [PRIMARY]",

                @"CREATE TABLE [dbo].[PmtAdjustments](
				[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_PmtAdjustments] PRIMARY KEY CLUSTERED (ID ASC),
				[GroupCode] [varchar](max) NULL,
				[ReasonCode] [varchar](max) NULL,
				[Amount] [decimal](18, 2) NULL,
				[Quantity] [decimal](18, 2) NULL,
				[ClaimPmtId] [int] NULL CONSTRAINT [DF_PmtAdjustments_ClaimPmtId] DEFAULT NULL CONSTRAINT [FK_PmtAdjustments_ClaimPmts_ID] FOREIGN KEY REFERENCES ClaimPmts (ID),
				[ServiceLinePmtId] [int] NULL CONSTRAINT [DF_PmtAdjustments_ServiceLinePmtId] DEFAULT NULL CONSTRAINT [FK_PmtAdjustments_ServiceLinePmts_ID] FOREIGN KEY REFERENCES ServiceLinePmts (ID)
				) ON [PRIMARY]"
        };
    }
}
