// Plain stand-in for Microsoft.Xna.Framework.Storage (XNA 3.1): a device whose containers are
// real folders under SavedGames/ in the working directory, with the drive's free space.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected { get { return true; } }
        public long FreeSpace { get { return new DriveInfo(Directory.GetCurrentDirectory()).AvailableFreeSpace; } }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(Directory.CreateDirectory(System.IO.Path.Combine("SavedGames", titleName)).FullName);
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path { get; }

        internal StorageContainer(string path)
        {
            Path = path;
        }

        public void Dispose() { }
    }
}
