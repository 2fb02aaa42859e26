/*
 * Kinds of parent for adjustment records; Unknown is the zero default.
 */
namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    public enum DbAdjustmentParentTable
    {
        Unknown,
        OtherSubscriber,
        ServiceLineAdjudication,
    }
}
