/*
 * Reads an XML changelog from a temporary file into the shared GlobalVariables instance and checks
 * the version list, dates, change texts and the highest available version. A second call with a
 * missing path must fail without discarding what the first call read.
 */
using RenraVik.Data.Updater;
using RenraVik.Properties;
using Xunit;

namespace Tests
{
    public class UpdateInfoTests
    {
        [Fact]
        public void ReadsChangelogAndKeepsItWithoutNetwork()
        {
            string changelog = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(changelog,
                "<changelog>" +
                "<update programversion=\"1.0.12\" date=\"01.11.2026\" mainupdatearchive=\"u1012.zip\"><change>Исправлена печать чека</change></update>" +
                "<update programversion=\"1.1.0\" date=\"05.12.2026\"><change>Электронный чек</change><change>Состояние ККТ</change></update>" +
                "<update programversion=\"1.0.5\" date=\"15.10.2026\"/>" +
                "</changelog>");
            // GlobalVariables is a shared instance, so what is checked after the failed load still
            // comes from the first load.
            GlobalVariables globals = GlobalVariables.getInstance();

            Assert.True(globals.LoadUpdateInfo(changelog));
            // Updates keep file order rather than version order, and an update without an archive
            // or changes is still read. MaxAvailableVersion takes the highest version.
            Assert.Equal(new[] { "1.0.12", "1.1.0", "1.0.5" }, globals.UpdateInfoCollection.Select(u => u.Version));
            UpdateInfo newest = globals.UpdateInfoCollection[1];
            // The date attribute is read day first.
            Assert.Equal(new DateTime(2026, 12, 5), newest.Date);
            Assert.Equal(new[] { "Электронный чек", "Состояние ККТ" }, newest.Changes);
            Assert.Equal("1.1.0", Settings.Default.MaxAvailableVersion);

            // сервер недоступен: работаем дальше с прочитанным ранее
            Assert.False(globals.LoadUpdateInfo(changelog + ".missing"));
            Assert.Equal(3, globals.UpdateInfoCollection.Count);
            Assert.Equal("1.1.0", Settings.Default.MaxAvailableVersion);
            File.Delete(changelog);
        }
    }
}
