/*
 * Turns a content type into a 16-pixel icon image for WPF bindings. GetActiveImage picks the
 * active or inactive variant, and the file name from ConverterUtilities becomes a pack URI.
 * Conversion is one way only, since ConvertBack throws.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using DORRENO.CALTANOR.AlroTia.DataModel;

namespace DORRENO.CALTANOR.AlroTia
{
    internal class ConverterContentTypeImage : IValueConverter
    {
        /// <summary>
        /// Chooses the icon variant: Video gives Icon_Video_Active_16.png when true and
        /// Icon_Video_Inactive_16.png when false.
        /// </summary>
        public bool GetActiveImage { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return string.Empty;

            Enums.ContentTypes contentType;
            // Outside the designer a value that is not a content type throws. In the designer it
            // gets the fixed placeholder icon on the next check.
            if (!(value is Enums.ContentTypes) && !DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                throw new ArgumentException("Value was not an content type and could not be converted.", nameof(value));
            if (!(value is Enums.ContentTypes))
                return new BitmapImage(new Uri("Pack://application:,,,/AlroTia;component/Images/Icon_Family_Active_16.png", UriKind.RelativeOrAbsolute));
            contentType = (Enums.ContentTypes)value;

            string imgPath = ConverterUtilities.GetContentTypeImage(contentType, true, GetActiveImage);
            return new BitmapImage(new Uri("Pack://application:,,,/AlroTia;component/Images/" + imgPath, UriKind.RelativeOrAbsolute));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
