/*
 * Stand-in for the Windows Runtime namespace Windows.Storage: the application's data folders. LocalFolder is a real
 * folder under the local application-data folder, named after the entry assembly; SharedLocalFolder is null, as it is
 * when the machine's policy does not enable shared local data.
 */
using System;
using System.IO;
using System.Reflection;

namespace Windows.Storage
{
    public sealed class ApplicationData
    {
        public static ApplicationData Current { get; } = new ApplicationData();

        public StorageFolder LocalFolder
        {
            get
            {
                string name = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Name;
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), name, "LocalState");
                Directory.CreateDirectory(path);
                return new StorageFolder(path);
            }
        }

        public StorageFolder SharedLocalFolder
        {
            get { return null; }
        }
    }

    public sealed class StorageFolder
    {
        internal StorageFolder(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
