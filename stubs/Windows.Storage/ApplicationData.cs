// Stand-in for WinRT's Windows.Storage: only the local folder that the game keeps its settings in.
using System;
using System.IO;

namespace Windows.Storage
{
    public class ApplicationData
    {
        public static ApplicationData Current { get; } = new ApplicationData();

        public StorageFolder LocalFolder { get; } = new StorageFolder(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "SimbaSafari"));
    }

    public class StorageFolder
    {
        public StorageFolder(string path)
        {
            Path = Directory.CreateDirectory(path).FullName;
        }

        public string Path { get; }
    }
}
