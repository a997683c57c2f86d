/*
 * Stand-in for the Windows Runtime namespace Windows.ApplicationModel: the running package's identity and the
 * application information a scheme handler carries. The current package is the entry assembly: its name and version.
 */
using System.Reflection;

namespace Windows.ApplicationModel
{
    public sealed class Package
    {
        public static Package Current
        {
            // Unlike Windows, whose Package.Current throws for a process without package identity,
            // this stub always returns a package named and versioned after the entry assembly.
            get
            {
                AssemblyName name = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName();
                return new Package(new PackageId(name.Name, new PackageVersion
                {
                    Major = (ushort)name.Version.Major,
                    Minor = (ushort)name.Version.Minor,
                    Build = (ushort)name.Version.Build,
                    Revision = (ushort)name.Version.Revision,
                }));
            }
        }

        internal Package(PackageId id)
        {
            Id = id;
        }

        public PackageId Id { get; }
    }

    public sealed class PackageId
    {
        internal PackageId(string name, PackageVersion version)
        {
            Name = name;
            Version = version;
        }

        public string Name { get; }

        public PackageVersion Version { get; }
    }

    public struct PackageVersion
    {
        public ushort Major;
        public ushort Minor;
        public ushort Build;
        public ushort Revision;
    }

    public sealed class AppInfo
    {
        internal AppInfo(string packageFamilyName)
        {
            PackageFamilyName = packageFamilyName;
        }

        public string PackageFamilyName { get; }
    }
}
