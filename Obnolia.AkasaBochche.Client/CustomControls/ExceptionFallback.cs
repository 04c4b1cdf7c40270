namespace Obnolia.AkasaBochche.Client.CustomControls
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Markup;

    /// <summary>
    /// A converter, also usable as a markup extension, that passes the bound value on
    /// and gives the Fallback where the value is null
    /// </summary>
    public class ExceptionFallback : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Gets or sets the value given in place of null
        /// </summary>
        public object Fallback { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value ?? this.Fallback;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
