// Stand-in for the maker's licensing library (DORRENO.CALTANOR.Common.Licensing), which cannot be had.
// It stands in for a licence server and always refuses: no key, setting, date or flag makes it pass.
using System;

namespace DORRENO.CALTANOR.Common.Licensing
{
    /// <summary>
    /// Stand-in for a granted licence. The stand-in never grants one, so none is ever created.
    /// </summary>
    public class CaltanorLicense
    {
        /// <summary>
        /// The day the licence ends.
        /// </summary>
        public DateTime Expiration { get; set; }
    }

    /// <summary>
    /// Stand-in for the licence server's client. Every check is refused.
    /// </summary>
    public class LicenseInterface
    {
        /// <summary>
        /// The licence granted by the last check; always null here.
        /// </summary>
        public CaltanorLicense License { get; private set; }

        /// <summary>
        /// Asks for a licence for the product. The stand-in always refuses.
        /// </summary>
        public bool CheckLicenseValidity(string id, string productTag, string productName, string version, string iconUri, string hostVersion, int days)
        {
            License = null;
            return false;
        }
    }
}
