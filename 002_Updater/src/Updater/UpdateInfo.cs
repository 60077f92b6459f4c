/*
 * Holds one changelog entry: version string, release date, archive name and its MD5.
 */
using System;

namespace Updater
{
    public class UpdateInfo
    {
        public string Version { get; set; }
        public DateTime Date { get; set; }
        public string UpdateArchive { get; set; }
        public string ArchiveMD5 { get; set; }
    }
}
