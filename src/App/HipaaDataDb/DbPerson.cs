/*
 * Maps person records between the People table and code. RetrieveById reads one row by integer ID
 * into a DbPerson holding a DbName and a DbAddress, using its own connection. Post first runs
 * valid, which may change the caller's USPerson, then builds a fixed list of DbField columns and
 * inserts them with DAL.Insert through the caller's DbCtx.
 */
namespace Calvirix.Hipaa.App.HipaaDataDb {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Data.SqlClient;

  using Calvirix.Hipaa.App.DbDAL;
  using Calvirix.Hipaa.Data;

  public class DbPerson {
    public DbName Name { get; set; }
    public DbAddress Address { get; set; }

    public string Sex { get; set; }
    public string SSN { get; set; }
    public DateTime? DOB { get; set; }
    public DateTime? DOD { get; set; }

    public DateTime? Created { get; set; }

    public DbPerson() {
      this.Name = new DbName();
      this.Address = new DbAddress();
    }


    /// <summary>
    /// Reads the first People row with the given ID and returns null when none matches; NULL text
    /// columns come back as empty strings, while dates go through Util.C2DateTime.
    /// </summary>
    public static DbPerson RetrieveById(string ConnectionString, int ID) {
      DbPerson results = null;
      using (SqlConnection conn = new SqlConnection(ConnectionString)) {
        conn.Open();
        SqlCommand cmd = new SqlCommand("Select * From People where ID=@ID", conn);
        cmd.Parameters.Add("@ID", System.Data.SqlDbType.Int).Value = ID;
        using (SqlDataReader x = cmd.ExecuteReader()) {
          if (x.HasRows && x.Read()) {
            results = new DbPerson();

            results.Name.First = x["FirstName"].ToString();
            results.Name.Last = x["LastName"].ToString();
            results.Name.Middle = x["MiddleName"].ToString();

            results.Address.Address1 = x["Address"].ToString();
            results.Address.Address2 = x["Address2"].ToString();
            results.Address.City = x["City"].ToString();
            results.Address.State = x["State"].ToString();
            results.Address.Zip = x["Zip"].ToString();

            // The Gender column is read into Sex; it is the same column that Post fills from
            // USPerson.Gender.
            results.Sex = x["Gender"].ToString();
            results.SSN = x["SSN"].ToString();

            results.DOB = Util.C2DateTime(x["DOB"]);
            results.DOD = Util.C2DateTime(x["DOD"]);

            results.Created = Util.C2DateTime(x["Created"]);
          }
        }
      }

      return results;

    }

    /// <summary>
    /// Unlike the payer insert, this one assumes person, Name and Address are all present. A
    /// missing one throws before the insert; a name without an ID code (NM1*QC) stores null IDs.
    /// LastName is the only column that does not allow nulls.
    /// </summary>
    internal static int Post(USPerson person, DbCtx ctx) {
      // Runs before any DbField is built, so a bad gender or SSN throws before the insert.
      valid(person);
      List<DbField> f = new List<DbField>();
      f.Add(new DbField("LastName", person.Name.Last, System.Data.SqlDbType.VarChar, allowNulls: false));
      f.Add(new DbField("FirstName", person.Name.First, System.Data.SqlDbType.VarChar, allowNulls: true));
      f.Add(new DbField("MiddleName", person.Name.Middle, System.Data.SqlDbType.VarChar, allowNulls: true));
      f.Add(new DbField("SuffixName", person.Name.Suffix, System.Data.SqlDbType.VarChar, allowNulls: true));
      f.Add(new DbField("Address", person.Address.Address, System.Data.SqlDbType.VarChar, allowNulls: true));
      f.Add(new DbField("Address2", person.Address.Address2, System.Data.SqlDbType.VarChar, allowNulls: true));
      f.Add(new DbField("City", person.Address.City, System.Data.SqlDbType.VarChar, allowNulls: true));
      f.Add(new DbField("State", person.Address.State, System.Data.SqlDbType.VarChar, allowNulls: true));
      f.Add(new DbField("Zip", person.Address.Zip, System.Data.SqlDbType.VarChar, allowNulls: true));
      f.Add(new DbField("IDQualifier", person.Name.IdCode?.Qualifier, System.Data.SqlDbType.VarChar, allowNulls: true));
      f.Add(new DbField("IDCode", person.Name.IdCode?.Code, System.Data.SqlDbType.VarChar, allowNulls: true));
      // DOD and Created are not written here, and RetrieveById reads neither SuffixName nor the
      // two ID columns, so those values do not round-trip through this class.
      f.Add(new DbField("DOB", person.DOB, System.Data.SqlDbType.DateTime, allowNulls: true));
      f.Add(new DbField("Gender", person.Gender, System.Data.SqlDbType.Char, allowNulls: true));
      f.Add(new DbField("SSN", person.SSN, System.Data.SqlDbType.Char, allowNulls: true));

      return DAL.Insert("People", f, ctx);

    }
    /// <summary>
    /// Normalizes and checks the person in place. A null Gender is set to "U" on the caller's
    /// object, so the change is still visible after Post returns. Any other Gender must be exactly
    /// one character; for example, "MF" throws. An SSN, when present, must be exactly 9 characters,
    /// so a formatted value with two dashes (11 characters) throws, and so does an empty string
    /// (length 0).
    /// </summary>
    static void valid(USPerson person) {
      if (person.Gender == null)
        person.Gender = "U";
      if (person.Gender.Length != 1)
        throw new Exception("Invalid gender:" + person.Gender);
      if (person.SSN != null && person.SSN.Length != 9)
        throw new Exception("Invalid SSN length:" + person.SSN.Length.ToString());
    }
  }
}
