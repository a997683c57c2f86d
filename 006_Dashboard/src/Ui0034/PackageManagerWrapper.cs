using Windows.ApplicationModel;

namespace Ui0034
{
	public class PackageManagerWrapper
	{
	
		public PackageManagerWrapper()
		{
			
		}

		public Windows.ApplicationModel.Package GetPackage(string packageFullName)
		{
			return null;
		}
	}
}
