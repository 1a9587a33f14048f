/*
 * Stand-in for Windows' drive letters (System.IO.DriveInfo), compiled into Core only off Windows.
 * Drive C ("C", "C:" or "C:\", any case) stands for the file system that holds "/", its figures
 * read from the framework's own DriveInfo; any other name is a drive that isn't there.
 */
extern alias FrameworkDriveInfo;

namespace System.IO
{
    /// <summary>
    /// 把根文件系统当作 C 盘的驱动器信息。
    /// </summary>
    internal sealed class DriveInfo
    {
        private readonly FrameworkDriveInfo::System.IO.DriveInfo _root = new("/");

        public DriveInfo(string driveName)
        {
            if (driveName.ToUpperInvariant() is not ("C" or "C:" or @"C:\"))
                throw new FrameworkDriveInfo::System.IO.DriveNotFoundException($"找不到驱动器 {driveName}。");
        }

        public static DriveInfo[] GetDrives() => [new DriveInfo("C")];

        public string Name => @"C:\";

        public long AvailableFreeSpace => _root.AvailableFreeSpace;

        public long TotalSize => _root.TotalSize;
    }
}
