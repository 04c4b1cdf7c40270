/*
 * Maps a FolderData to an icon resource from the application's resources. Folders get one icon,
 * and other items are chosen by their Type text.
 */
namespace Obnolia.AkasaBochche.Client
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;

    using Obnolia.AkasaBochche.Client.Core.Data;

    /// <summary>
    /// Converts from FolderData to the appropriate icon based
    /// on if its a folder, a picture, a video, etc.
    /// </summary>
    public class FolderDataToIconConverter : IValueConverter
    {
        /// <summary>
        /// Captured once when the converter is created, so lookups go to the application current at
        /// that time.
        /// </summary>
        private readonly Application _application = Application.Current;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var folderData = (FolderData)value;
            // Fallback key for any Type that no case matches, such as "album".
            var iconName = "appbar_question";
            if (folderData.IsFolder())
            {
                iconName = "appbar_folder";
            }
            else
            {
                switch (folderData.Type)
                {
                    case "photo":
                        iconName = "appbar_image";
                        break;
                    case "video":
                        iconName = "appbar_video_highdefinition";
                        break;
                    case "calendar":
                        iconName = "appbar_calendar";
                        break;
                    case "file":
                        iconName = "appbar_clipboard_file";
                        break;
                }
            }

            // FindResource throws when no resource has the chosen key, so every key used here must
            // exist in the application's resources.
            return _application.FindResource(iconName);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the value as given, with no conversion back.
            return value;
        }
    }
}
