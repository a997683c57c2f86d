/*
 * Stand-in for the Windows Runtime namespace Windows.Management.Deployment: the package manager's look-up of the
 * packages installed for a user. No package is installed here, so the look-up finds none.
 */
using System.Collections.Generic;
using Windows.ApplicationModel;

namespace Windows.Management.Deployment
{
    public sealed class PackageManager
    {
        public IEnumerable<Package> FindPackagesForUser(string userSecurityId, string packageFamilyName)
        {
            return new Package[0];
        }
    }
}
