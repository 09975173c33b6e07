/*
 * Estimates the disk space an update needs on each drive letter and compares it with the drive's
 * free space. Callers pass product items to AddTarget, which adds byte requirements to per-drive
 * entries in m_disk, creating each entry on first use through GetDisk. IsOK then reports whether
 * every recorded drive has more free space than its total. IsDefaultSizeSpaceExist is a separate
 * check against a fixed byte threshold, and it also records its drive in m_disk.
 */
using System;
using System.Collections;
using System.IO;
using EvriLor.Update.UpdateControl.Filter;
using EvriLor.Update.UpdateControl.Util;


namespace EvriLor.Update.UpdateControl
{
    class CheckDiskSpace
    {
        /// <summary>
        /// A drive is identified only by the first character of a path, so "C:\Temp" and "c:\Data"
        /// share one entry.
        /// </summary>
        private class DriveInformation
        {
            private string m_drive = string.Empty;
            public long RequirementSize = 0;

            public string DriveName
            {
                get{return m_drive;}
            }

            public DriveInformation( string drive )
            {
                if ( 1 < drive.Length )
                {
                    drive = drive.Substring( 0, 1 );
                }
                m_drive = drive;
            }

            /// <summary>
            /// The first characters are compared case-insensitively, and an empty path never
            /// matches.
            /// </summary>
            public bool IsEqualDrive( string path )
            {
                if ( path == string.Empty )
                {
                    return false;
                }

                if ( 1 < path.Length )
                {
                    path = path.Substring( 0, 1 );
                }

                if ( m_drive.ToLower() != path.ToLower() )
                {
                    return false;
                }
                return true;
            }
        }

        ArrayList m_disk = new ArrayList();

        public bool IsOK()
        {

            DriveInfo driveInfo;

            foreach (DriveInformation info in m_disk)
            {
                driveInfo = new DriveInfo(info.DriveName);
                if (driveInfo == null)
                {
                    return false;
                }

                // The comparison is strict, so free space exactly equal to the requirement fails
                // the whole check.
                if (driveInfo.TotalFreeSpace <= info.RequirementSize)
                {
                    return false;
                }
            }

            return true;
        }

        public void AddTarget( object obj )
        {
            if ( obj == null )
            {
                return;
            }

            // Objects that do not implement IProductItemBase are ignored without any error.
            EvriLor.Update.UpdateControl.Filter.IProductItemBase productItem = obj as EvriLor.Update.UpdateControl.Filter.IProductItemBase;
            if ( productItem != null )
            {
                ResearchItem( productItem );
                return;
            }
        }

        private void ResearchItem( EvriLor.Update.UpdateControl.Filter.IProductItemBase item )
        {
            if ( item .IsRemoveMark())
            {
                return;
            }

            long tempsize = 0;

            DriveInformation tempDrive = GetDisk( Util.Path.GetDownloadTempPath() );

            // Worked example: a 100-byte download gives a tempsize of 150, and the temp drive is
            // first charged 100 + 150 = 250. The branches below then add 150 more, either to the
            // temp drive (400 in total) or to the install drive.
            tempsize = (long)( item.GetDownloadSize() * 1.5 );

            tempDrive.RequirementSize += item.GetDownloadSize() + tempsize;

            string path = item.GetInstalledPath();

            // A new release that is not yet installed has no install location, so its extra share
            // is also charged to the temp drive.
            if ( ( item.IsNewRelease() ) && ( false == item.IsInstalled() ) )
            {
                tempDrive.RequirementSize += tempsize;
                return;
            }

            // When an install path is known, the extra share is charged to the drive that holds
            // that path.
            if ( path != string.Empty )
            {
                DriveInformation proDrive = GetDisk( path );
                proDrive.RequirementSize += tempsize;
                return;
            }

            tempDrive.RequirementSize += tempsize;
        }

        /// <summary>
        /// This returns the existing entry for the path's drive letter, or else adds a new one with
        /// zero requirement. An empty path never matches an entry, so each such call adds another
        /// entry with an empty drive name.
        /// </summary>
        private DriveInformation GetDisk(string path)
        {

            foreach (DriveInformation info in m_disk)
            {
                if (info.IsEqualDrive(path))
                {
                    return info;
                }
            }

            DriveInformation newInfo = new DriveInformation(path);
            m_disk.Add(newInfo);
            return newInfo;
        }

        public bool IsDefaultSizeSpaceExist(string path)
        {
            // GetDisk records this drive with zero added requirement, so a later IsOK call also
            // requires this drive to have some free space.
            DriveInformation tempDrive = GetDisk(path);


            DriveInfo driveInfo = new DriveInfo(tempDrive.DriveName);
            if (driveInfo == null)
            {

                UpdateLog.WriteLog(true, "DEBUG: IsDefaultSizeSpaceExist, driveInfo == null", UpdateServerResult.OK);
                return false;
            }

            // The free space must be strictly above a fixed 1572864000 bytes (1500 × 1024 × 1024).
            // This check does not use the requirements gathered through AddTarget.
            if (driveInfo.TotalFreeSpace <= 1572864000)
            {
                UpdateLog.WriteLog(true, "DEBUG: IsDefaultSizeSpaceExist, driveInfo.TotalFreeSpace <= 1572864000", UpdateServerResult.OK);
                return false;
            }

            UpdateLog.WriteLog(true, "DEBUG: IsDefaultSizeSpaceExist, driveInfo.TotalFreeSpace = " + driveInfo.TotalFreeSpace.ToString() , UpdateServerResult.OK);
            return true;
        }
    }
}
