namespace Calvirix.Hipaa.App.HipaaDataDb
{
    /// <summary>
    /// A person's or provider's name as read back from the People and Providers tables.
    /// </summary>
    public class DbName
    {
        public string First { get; set; }
        public string Middle { get; set; }
        public string Last { get; set; }
    }

    /// <summary>
    /// An address as read back from the People, Providers and Payers tables.
    /// </summary>
    public class DbAddress
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }
}
