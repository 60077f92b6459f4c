// Только для тестов: замена MessageBox из WPF (сборка PresentationFramework 4.0.0.0), чтобы печать чеков driverKKM выполнялась в тестах.
// Окна нет: последний показанный текст запоминается, чтобы тест мог его проверить, ответ всегда OK.
namespace System.Windows
{
    public enum MessageBoxButton { OK }

    public enum MessageBoxImage { Exclamation }

    public enum MessageBoxResult { OK }

    public static class MessageBox
    {
        /// <summary>
        /// Holds the text of the latest Show call and is never cleared here, so it carries over
        /// between tests.
        /// </summary>
        public static string LastText { get; set; }

        public static MessageBoxResult Show(string messageBoxText)
        {
            LastText = messageBoxText;
            return MessageBoxResult.OK;
        }

        /// <summary>
        /// Caption, button and icon are dropped.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return Show(messageBoxText);
        }
    }
}
