/*
 * Shows the entries of the shared update list whose version is newer than the configured program
 * version, newest first, and reports the user's choice to the caller through DialogResult.
 */
using System.Linq;
using System.Windows;
using RenraVik.Data.Updater;

namespace RenraVik
{
    /// <summary>
    /// Логика взаимодействия для UpdateWindow.xaml: версии новее текущей и их изменения
    /// </summary>
    public partial class UpdateWindow : Window
    {
        public UpdateWindow()
        {
            InitializeComponent();
            System.Version CurrentVersion = GlobalVariables.VersionNumber(Properties.Settings.Default.version);
            Versions.ItemsSource = GlobalVariables.getInstance().UpdateInfoCollection
                .Where(u => GlobalVariables.VersionNumber(u.Version) > CurrentVersion)
                .OrderByDescending(u => GlobalVariables.VersionNumber(u.Version))
                .ToList();
        }

        private void Update_Click(object sender, RoutedEventArgs e)
        {
            // In a window opened with ShowDialog, setting DialogResult closes it and makes
            // ShowDialog return this value.
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
