/*
 * Builds and shows a modal window for any WPF element type. The window is sized, titled and bound
 * from a DialogBoxOptions, and the application's main window owns it.
 */
namespace Obnolia.AkasaBochche.Client.Commands
{
    using System.Windows;
    using System.Windows.Media;

    using MahApps.Metro.Controls;

    public static class DialogBoxService
    {
        /// <summary>
        /// Shows a Dialog Box with the given options
        /// </summary>
        public static void ShowDialog<T>(DialogBoxOptions options) where T : FrameworkElement, new()
        {
            // A new T is created on every call and uses options.DataContext, so the view binds to
            // it. A null Title becomes an empty string, and an unset Width or Height stays 0.
            var window = new MetroWindow()
            {
                ShowMaxRestoreButton = false,
                WindowState = WindowState.Normal,
                Content = new T(),
                DataContext = options.DataContext,
                Width = options.Width,
                Height = options.Height,
                Icon = options.Icon,
                ShowTitleBar = options.ShowTitleBar,
                Title = options.Title ?? string.Empty,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current.MainWindow
            };

            // ShowDialog blocks the caller until the window closes.
            window.ShowDialog();
        }

        /// <summary>
        /// Describes the options for the dialog box
        /// </summary>
        public class DialogBoxOptions
        {
            public int Width { get; set; }

            public int Height { get; set; }

            public bool ShowTitleBar { get; set; }

            public string Title { get; set; }

            public object DataContext { get; set; }

            public ImageSource Icon { get; set; }
        }
    }
}
