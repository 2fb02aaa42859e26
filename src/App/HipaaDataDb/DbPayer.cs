/*
 * Maps payer records between the Payers table and code. RetrieveById opens its own SqlConnection
 * from a connection string and reads one row into a DbPayer with a nested DbAddress. Post turns a
 * USPayer into DbField column values and hands them to DAL.Insert inside the caller's DbCtx,
 * validating before any column is built.
 */
namespace Calvirix.Hipaa.App.HipaaDataDb {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Data.SqlClient;

  using Calvirix.Hipaa.App.DbDAL;
  using Calvirix.Hipaa.Data;

  public class DbPayer {
    public string PayerName { get; set; }
    public DbAddress Address { get; set; }
    public string PayerID { get; set; }
    public string PayerSecondaryIDs { get; set; }
    public DateTime? Created { get; set; }
    /// <summary>
    /// Creates an empty DbAddress up front so RetrieveById can assign address fields straight onto
    /// results.Address.
    /// </summary>
    public DbPayer() {
      this.Address = new DbAddress();
    }
    public static DbPayer RetrieveById(string ConnectionString, int ID) {
      DbPayer results = null;
      using (SqlConnection conn = new SqlConnection(ConnectionString)) {
        conn.Open();
        SqlCommand cmd = new SqlCommand("Select * From Payers where ID=@ID", conn);
        cmd.Parameters.Add("@ID", System.Data.SqlDbType.Int).Value = ID;
        using (SqlDataReader x = cmd.ExecuteReader()) {
          // Only the first matching row is read; with no row, results stays null, so callers must
          // check for null.
          if (x.HasRows && x.Read()) {
            results = new DbPayer();

            // A NULL column arrives as DBNull, whose ToString gives an empty string, so missing
            // values come back as "" rather than null.
            results.PayerName = x["Name"].ToString();
            results.PayerID = x["PayerID"].ToString();
            results.PayerSecondaryIDs = x["SecondaryIDs"].ToString();

            results.Address.Address1 = x["Address"].ToString();
            results.Address.Address2 = x["Address2"].ToString();
            results.Address.City = x["City"].ToString();
            results.Address.State = x["State"].ToString();
            results.Address.Zip = x["Zip"].ToString();

            results.Created = Util.C2DateTime(x["Created"]);
          }
        }
      }

      return results;

    }
    /// <summary>
    /// A null payer returns null without touching the database; otherwise the result of DAL.Insert
    /// is returned.
    /// </summary>
    internal static int? Post(USPayer payer, DbCtx ctx) {
      if (payer == null)
        return null;
      Validate(payer);
      List<DbField> f = new List<DbField>();
      // Columns are added only for parts that are present, so a payer without a Name leaves Name,
      // PayerIdQualifier and PayerID out of the insert entirely.
      if (payer.Name != null) {
        f.Add(new DbField("Name", payer.Name.ToString(), System.Data.SqlDbType.VarChar, allowNulls: true));
        if (payer.Name.IdCode != null) {
          f.Add(new DbField("PayerIdQualifier", payer.Name.IdCode.Qualifier, System.Data.SqlDbType.VarChar, allowNulls: true));
          f.Add(new DbField("PayerID", payer.Name.IdCode.Code, System.Data.SqlDbType.VarChar, allowNulls: true));
        }
      }
      if (payer.SecondaryIDs != null) {
        f.Add(new DbField("SecondaryIDs", payer.SecondaryIDs.ToString(), System.Data.SqlDbType.VarChar, allowNulls: true));
      }
      if (payer.Address != null) {
        f.Add(new DbField("Address", payer.Address.Address, System.Data.SqlDbType.VarChar, allowNulls: true));
        f.Add(new DbField("Address2", payer.Address.Address2, System.Data.SqlDbType.VarChar, allowNulls: true));
        f.Add(new DbField("City", payer.Address.City, System.Data.SqlDbType.VarChar, allowNulls: true));
        f.Add(new DbField("State", payer.Address.State, System.Data.SqlDbType.VarChar, allowNulls: true));
        f.Add(new DbField("Zip", payer.Address.Zip, System.Data.SqlDbType.VarChar, allowNulls: true));
      }
      return DAL.Insert("Payers", f, ctx);
    }

    private static void Validate(USPayer payer) {
      DbValidate.USAddress(payer.Address);
      DbValidate.USName(payer.Name);

      // 2010BB REF02 c121 - 250  Required   AN - Alphanumeric
      if (payer.SecondaryIDs != null)
        DbCheck.LengthMax(payer.SecondaryIDs.ToString(), 250, "Payer secondary IDs");
    }
  }
}
