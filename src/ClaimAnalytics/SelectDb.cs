/*
 * Runs SQL Select queries and returns each result as a DataTable, for browsing 837 claim data from
 * billing providers down through subscribers, patients, claims, service lines and diagnosis codes.
 * Each query method builds its SQL text, sometimes with SqlParameter values, and hands it to
 * createDataTable, which opens a connection for that call and fills one named table. The
 * search-list builders share addressParams so that address columns are formatted the same way.
 * ConnectionString must be set before any call, and the Get...ByID methods pass it on to the
 * HipaaDataDb retrieve methods.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Calvirix.Util;
using SqlUtil = Calvirix.Hipaa.App.SqlUtil;
using Calvirix.Hipaa.App.HipaaDataDb;
using Calvirix.Hipaa.App.HipaaDataDb.H837;

namespace Calvirix.Hipaa.ClaimAnalytics
{
	static class SelectDb
	{
		/// <summary>
		/// Static and shared by every method here; it is read on each call, so changing it affects
		/// only later queries.
		/// </summary>
		public static string ConnectionString { get; set; }

		#region Dataset names
		/// <summary>
		/// Table names given to the DataTables the queries return.
		/// </summary>
		const string _serviceProviders = "serviceProviders";
		const string _subscribers = "subscribers";
		const string _patients = "patients";
		const string _claims = "Claims";
		const string _svcLines = "SvcLines";
		const string _diagCodes = "DiagCodes";

		const string _people = "people";
		const string _payers = "payers";
		const string _providers = "providers";

		#endregion Dataset names

		#region Select Claims
		static internal DataTable BillingProviders(string last, string first)
		{
			string where = SqlUtil.SqlUtil.SqlNameFilter(last, first);
			string sql = "Select bp.*, p.* From billingProviders bp Inner join providers p on bp.ProviderID = P.ID" + where;
			return createDataTable(sql, _serviceProviders);
		}
		
		/// <summary>
		/// A positive providerID takes precedence and the name filter is ignored; zero or a
		/// negative value falls back to filtering by name. For example, providerID 7 appends "
		/// where BillingProviderID=7".
		/// </summary>
		static internal DataTable SubscribersOfProvider(string last, string first, int providerID)
		{
			string where = SqlUtil.SqlUtil.SqlNameFilter(last, first);
			string sql = "Select s.*, p.* From Subscribers s Inner join people p on s.PersonID = p.ID";
			if (providerID > 0)
				sql += " where BillingProviderID=" + providerID.ToString();
			else
				sql += where;
			return createDataTable(sql, _subscribers);
		}

		/// <summary>
		/// Same choice as SubscribersOfProvider: a positive subID selects by subscriber, otherwise
		/// the name filter is used.
		/// </summary>
		static internal DataTable PatientsOfSubscriber(string last, string first, int subID)
		{
			string sql = "Select pa.*, p.* From patients pa Inner join people p on pa.PersonID = P.ID";
			if (subID > 0)
				sql += " where SubscriberID=" + subID.ToString();
			else
				sql += SqlUtil.SqlUtil.SqlNameFilter(last, first);
			return createDataTable(sql, _patients);
		}

		/// <summary>
		/// A patientID of zero or less adds no where clause, so every claim is returned.
		/// </summary>
		static internal DataTable ClaimsOfPatient(int patientID)
		{
			string sql = "Select p.* From Claims p";
			if (patientID > 0)
				sql += " where PatientID=" + patientID.ToString();
			return createDataTable(sql, _claims);
		}
		
		static internal DataTable ClaimsOfPatientControlNumber(string patientCtrlNo)
		{
			string sql = "Select * From Claims where PatientControlNo= @patientCtrlNo";
			// A null patientCtrlNo is sent as an empty string, so the parameter always carries a
			// value.
			return createDataTable(sql, _claims, new SqlParameter("@patientCtrlNo", (object)patientCtrlNo ?? string.Empty));
		}

		/// <summary>
		/// Takes first before last, unlike the other methods here. Both names are prefix matches:
		/// "Jo" and "Sm" select claims of patients whose first name starts with Jo and whose last
		/// name starts with Sm.
		/// </summary>
		static internal DataTable ClaimsOfPatient(string first, string last)
		{
			string sql = @"Select C.* From Patients Pat Inner Join People P on Pat.PersonID=P.ID
				Inner Join Claims C on C.PatientID = Pat.ID
				WHERE P.FirstName like " + SqlUtil.SqlUtil.Quote(first + "%") + "And P.LastName like" + SqlUtil.SqlUtil.Quote(last + "%");
			return createDataTable(sql, _claims);
		}
		
		static internal DataTable ClaimsOfBatchNumber(string BatchNo)
		{
			// The joins walk Edi837 to BillingProviders to Subscribers to Patients to Claims, so
			// every claim under a matching batch is returned. The pattern '%' + @batchNo matches
			// batch numbers that end with the given text, and an empty or null BatchNo matches
			// every non-null batch number.
			string sql = @"Select C.* From Edi837 E837
				Inner join BillingProviders Bp On Bp.Edi837ID = E837.ID
				Inner Join Subscribers Sub On Sub.BillingProviderID = Bp.ID
				Inner Join Patients Pat On Pat.SubscriberID = Sub.ID
				Inner Join Claims C On C.PatientID = Pat.ID
				Where E837.BatchReferenceNo like '%' + @batchNo";
			return createDataTable(sql, _claims, new SqlParameter("@batchNo", (object)BatchNo ?? string.Empty));
		}
		
		static internal DataTable ClaimsOfDateRange(DateTime dtFrom, DateTime dtTo)
		{
			string sql = @"Select C.* From Edi837 E837
				Inner join BillingProviders Bp On Bp.Edi837ID = E837.ID
				Inner Join Subscribers Sub On Sub.BillingProviderID = Bp.ID
				Inner Join Patients Pat On Pat.SubscriberID = Sub.ID
				Inner Join Claims C On C.PatientID = Pat.ID
				Where E837.BatchDateTime Between @dtFrom and @dtTo";
			// The range runs from dtFrom's midnight to the last datetime tick (23:59:59.997) of
			// dtTo's day, so with BETWEEN every batch of dtTo's day is in.
			SqlParameter from = new SqlParameter("@dtFrom", SqlDbType.DateTime);
			from.Value = dtFrom.Date;
			SqlParameter to = new SqlParameter("@dtTo", SqlDbType.DateTime);
			to.Value = dtTo.Date.AddDays(1).AddMilliseconds(-3);
			return createDataTable(sql, _claims, from, to);
		}
		
		/// <summary>
		/// A claimID of zero or less returns every service line.
		/// </summary>
		static internal  DataTable getSLines(int claimID)
		{
			string sql = "Select * From ServiceLines ";
			if (claimID > 0)
				sql += " where ClaimID=" + claimID.ToString();
			return createDataTable(sql, _svcLines);
		}
		
		static internal  DataTable getDiagCodes(int ClaimID)
		{
			// Returns only the ordinal, qualifier and code, in a table named "DiagCode".
			string sql = "Select Nth, Qualifier, Code from DiagnosticCodes where ClaimID=" + ClaimID.ToString();
			return createDataTable(sql, "DiagCode");
		}
		#endregion Select Claims

		#region Search List
		static internal DataTable SearchPerson(string last, string first)
		{
			return createDataTable(SqlPerson(last, first), _people);
		}

		static string SqlPerson(string last, string first)
		{
			string where = SqlUtil.SqlUtil.SqlNameFilter(last, first);
			// Bracketed aliases become the column names shown in the search list. addressParams
			// ends with a comma, so the next column follows directly.
			return @"Select  
				p.Lastname as [Last Name],
				p.Firstname as [First Name]," + addressParams() + @"p.Gender as Sex,
				p.DOB,
				p.Created as [Created on]
					From people p" + where;
		}

		static internal DataTable SearchPayers(string name)
		{
			return createDataTable(SqlPayer(name), _payers);
		}

		static string SqlPayer(string name)
		{
			string sql = @"Select  
				p.Name," + addressParams() + @"p.PayerIDQualifier as [Payer ID Q],
				p.PayerID as [Payer ID],
				p.SecondaryIDs as [other IDs],
				p.Created as [Created on]
					From Payers p";
			string where = null;
			// When name is null or empty, where stays null, and concatenating null adds nothing,
			// so all payers are returned.
			if (!string.IsNullOrEmpty(name))
				where = " WHERE p.Name like " + SqlUtil.SqlUtil.Quote(name + "%");
			return sql + where;
		}

		static internal DataTable ServiceProviders(string last, string first)
		{
			return createDataTable(sqlServiceProviders(last, first), _providers);
		}

		static string sqlServiceProviders(string last, string first)
		{
			string where = SqlUtil.SqlUtil.SqlNameFilter(last, first);
			// Convert style 101 returns Created as mm/dd/yyyy text rather than a datetime.
			return @"Select 
				bp.ID,
				p.Lastname as [Last Name],
				p.Firstname as [First Name]," + addressParams() + @"p.NPI,
				Convert(varchar, bp.Created, 101) as Created
					From billingProviders bp
					Inner join providers p on bp.ProviderID = P.ID" + where;
		}

		/// <summary>
		/// Fill opens and closes the connection itself and loads every row into memory, so the
		/// returned table stays usable after the connection is disposed. parameters is empty when a
		/// caller passes none.
		/// </summary>
		static DataTable createDataTable(string sSql, string table, params SqlParameter[] parameters)
		{
			DataTable ret;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				SqlCommand cmd = new SqlCommand(sSql, conn);
				if (parameters != null && parameters.Length > 0)
					cmd.Parameters.AddRange(parameters);
				SqlDataAdapter da = new SqlDataAdapter(cmd);
				DataSet ds = new DataSet();
				// The table is added under the given name first, so Fill loads into it and the
				// table can then be looked up by that name.
				ds.Tables.Add(table);
				da.Fill(ds, table);
				ret = ds.Tables[table];
			}
			return ret;
		}

		private static string addressParams()
		{
			StringBuilder sb = new StringBuilder(120);
			// A null Address2 would turn the whole concatenation null, so its part is dropped then.
			sb.Append("Address + ISNULL(', ' + Address2, '') as Address,");
			sb.Append("City, ");
			sb.Append("State, ");
			// A Zip longer than five characters is shown as its first five characters, a hyphen
			// and its last four, so 123456789 becomes 12345-6789. A null Zip becomes an empty
			// string.
			sb.Append("CASE WHEN len(coalesce(Zip,'')) > 5 THEN left(coalesce(Zip,''),5) + '-' + right(coalesce(Zip,''), 4) ELSE coalesce(Zip,'') END as Zip,");
			return sb.ToString();
		}
		#endregion Search List
		public static DbPerson GetPersonByID(int ID)
		{
			return DbPerson.RetrieveById(ConnectionString, ID);
		}
		public static DbProvider GetProviderByID(int ID)
		{
			return DbProvider.RetrieveById(ConnectionString, ID);
		}
		public static DbPayer GetPayerID(int ID)
		{
			return DbPayer.RetrieveById(ConnectionString, ID);
		}
		public static DbSubscriber GetSubscriberByID(int ID)
		{
			return DbSubscriber.RetrieveById(ConnectionString, ID);
		}

		public static DbPatient GetPatientByID(int ID)
		{
			return DbPatient.RetrieveById(ConnectionString, ID);
		}
		/// <summary>
		/// ID is a patient ID. The patient is loaded first to get its PersonID, and null is
		/// returned when no patient is found.
		/// </summary>
		public static DbPerson GetPersonByPatientID(int ID)
		{
			DbPerson dbPerson = null;
			DbPatient pat = GetPatientByID(ID);
			if (pat != null)
				dbPerson = GetPersonByID(pat.PersonID);
			return dbPerson;
		}
	}
}
