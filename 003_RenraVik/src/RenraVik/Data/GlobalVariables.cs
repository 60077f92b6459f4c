/*
 * Holds updater state shared across the application behind a single lazily created instance. It
 * keeps a bindable list of release entries and can fill that list from a changelog XML, saving the
 * highest version it finds into the application settings. Version strings are compared as
 * System.Version values, not as text.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace RenraVik.Data.Updater
{
    public class GlobalVariables
    {

        private static GlobalVariables instance;

        private GlobalVariables()
        {

        }

        /// <summary>
        /// The instance is created on the first call and reused after that, so every caller sees
        /// the same UpdateInfoCollection.
        /// </summary>
        public static GlobalVariables getInstance()
        {
            if (instance == null)
                instance = new GlobalVariables();
            return instance;
        }

        /// <summary>
        /// Being an ObservableCollection, it raises a change notification on Clear and on each Add,
        /// so bound views refresh while the load runs.
        /// </summary>
        public ObservableCollection<UpdateInfo> UpdateInfoCollection = new ObservableCollection<UpdateInfo>();

        // Читает changelog.xml сервера обновлений в UpdateInfoCollection и сохраняет самую новую версию в MaxAvailableVersion
        public bool LoadUpdateInfo(string ChangelogPath)
        {
            XDocument doc;
            try
            {
                doc = XDocument.Load(ChangelogPath);
            }
            catch (Exception)
            {
                return false;
            }
            // The list is cleared only after the file has loaded, so a missing or unreadable
            // changelog returns false and keeps the previous entries.
            UpdateInfoCollection.Clear();
            // "0.0" is the lowest version that parses, so any real entry replaces it; with no
            // entries the setting is saved as "0.0".
            string MaxVersion = "0.0";
            foreach (XElement el in doc.Root.Elements())
            {
                UpdateInfo ui = new UpdateInfo();
                ui.Version = (string)el.Attribute("programversion");
                // The date attribute is read as day, month and year separated by dots; a missing
                // attribute or a bad part throws here, uncaught, after earlier entries were
                // already added.
                string[] DatePart = ((string)el.Attribute("date")).Split('.');
                ui.Date = new DateTime(Convert.ToInt32(DatePart[2]), Convert.ToInt32(DatePart[1]), Convert.ToInt32(DatePart[0]));
                ui.Changes = el.Elements().Select(c => c.Value).ToList();
                UpdateInfoCollection.Add(ui);
                if (VersionNumber(ui.Version) > VersionNumber(MaxVersion)) MaxVersion = ui.Version;
            }
            Properties.Settings.Default.MaxAvailableVersion = MaxVersion;
            Properties.Settings.Default.Save();
            return true;
        }

        // Версия для сравнения по частям, как их сравнивают OperationListWindow и Updater: "1.0.10" новее "1.0.9"
        public static System.Version VersionNumber(string Version)
        {
            // System.Version needs two to four numeric parts; a single number or text throws, and
            // LoadUpdateInfo does not catch it.
            return new System.Version(Version);
        }
    }
}
