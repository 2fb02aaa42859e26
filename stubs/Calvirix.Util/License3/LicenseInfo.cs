// Stand-in for the maker's licence store (Calvirix.Util.License3), written for this project.
// It always refuses: no key, setting, date or file makes a subscription active.
namespace Calvirix.Util
{
    /// <summary>
    /// The products whose licences the program reads.
    /// </summary>
    public enum CalvirixProductKind
    {
        HipaaTranslator835,
        HipaaTranslator837
    }
}

namespace Calvirix.Util.License3
{
    /// <summary>
    /// A product's licence as read from the store.
    /// </summary>
    public class LicenseInfo
    {
        public CalvirixProductKind Product { get; private set; }
        public bool SubscriptionActive { get; private set; }

        /// <summary>
        /// Reads the licence of a product; the stand-in store holds none, so it is never active.
        /// </summary>
        public static LicenseInfo Read(CalvirixProductKind product)
        {
            return new LicenseInfo { Product = product, SubscriptionActive = false };
        }
    }
}
