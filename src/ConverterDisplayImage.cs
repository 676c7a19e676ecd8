/*
 * Picks the large picture for a content piece: its own ImagePath when set, otherwise the 512-pixel
 * icon for its content type. Conversion is one way only.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace DORRENO.CALTANOR.AlroTia
{
    internal class ConverterDisplayImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return null;

            var content = value as DataModel.ContentPiece;
            if (content == null && !DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                throw new ArgumentException("Value was not a content piece and could not be converted.", nameof(value));
            // In the designer a value that is not a ContentPiece is returned as is; at run time it
            // throws above.
            if (content == null) return value;

            // ImagePath is used unmodified as the URI, so it may be absolute or relative.
            if (!string.IsNullOrEmpty(content.ImagePath)) return new BitmapImage(new Uri(content.ImagePath, UriKind.RelativeOrAbsolute));

            // Passing false, false selects the 512 size, so a Family piece with no ImagePath gets
            // Icon_Family_512.png.
            string imgPath = ConverterUtilities.GetContentTypeImage(content.ContentType, false, false);
            return new BitmapImage(new Uri("Pack://application:,,,/AlroTia;component/Images/" + imgPath, UriKind.RelativeOrAbsolute));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
