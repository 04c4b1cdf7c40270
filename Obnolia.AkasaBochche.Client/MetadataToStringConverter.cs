namespace Obnolia.AkasaBochche.Client
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Obnolia.AkasaBochche.Sync;

    /// <summary>
    /// Converts the sync metadata of a folder to the local folder it is synchronised to
    /// </summary>
    public class MetadataToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var metadata = value as SyncMetadata;
            return metadata == null ? "Not synchronised" : metadata.LocalFolderPath;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
