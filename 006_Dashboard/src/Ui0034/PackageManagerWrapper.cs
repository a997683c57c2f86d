using System.Linq;
using Windows.ApplicationModel;
using Windows.Management.Deployment;

namespace Ui0034
{
	public class PackageManagerWrapper
	{
	
		public PackageManagerWrapper()
		{
			
		}

		public Windows.ApplicationModel.Package GetPackage(string packageFamilyName)
		{
			// an empty user security id means the current user
			return new PackageManager().FindPackagesForUser("", packageFamilyName).FirstOrDefault();
		}
	}
}
