/*
 * One release entry from the update changelog. GlobalVariables.LoadUpdateInfo fills Version, Date
 * and Changes, and leaves the updater fields at their defaults.
 */
using System;
using System.Collections.Generic;

namespace RenraVik.Data.Updater
{
    public class UpdateInfo
    {
        public string Version { get; set; }
        public bool UpdateUpdaterFlag { get; set; }
        public DateTime Date { get; set; }
        public List<string> Changes { get; set; }
        public int UpdaterVersion { get; set; }
        public string UpdaterArchive { get; set; }
        public string UpdaterMD5 { get; set; }
    }
}
