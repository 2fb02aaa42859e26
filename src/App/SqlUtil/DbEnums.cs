/*
 * Enumerations for grid column display, linked entity kinds and posting levels. TextBox starts at
 * 1, so a default DbGridColumnType value of 0 matches no member.
 */
namespace Calvirix.Hipaa.App.SqlUtil
{
    public enum DbGridColumnType
    {
        TextBox =1,
        LinkedLabel
    }

    public enum DbGridLinkedColumnType
    {
        None,
        Person, 
        Provider,
        Payer
    }
    public enum FilePostUnitLevel
    {
        File,
        ISA,
        ST,
        BillingProvider
    }

}
