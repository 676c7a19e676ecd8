/*
 * Supplies the caption for the action button of a content piece by mapping each content type to a
 * verb phrase for a WPF binding. Conversion is one way; ConvertBack throws.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using DORRENO.CALTANOR.AlroTia.DataModel;

namespace DORRENO.CALTANOR.AlroTia
{
    internal class ConverterContentTypeRunText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null binding value yields an empty caption rather than an error.
            if (value == null) return string.Empty;

            // Only the designer tolerates other value types, and it shows a generic caption for
            // them; at run time they throw.
            if (!(value is Enums.ContentTypes) && !DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                throw new ArgumentException("Value was not an content type and could not be converted.", nameof(value));
            if (!(value is Enums.ContentTypes)) return "Run This Content";

            switch ((Enums.ContentTypes)value)
            {

                case Enums.ContentTypes.Macro:
                    return "Run App";
                case Enums.ContentTypes.Family:
                    return "Load Family";
                case Enums.ContentTypes.Rvt:
                    return "Load Content";
                case Enums.ContentTypes.Dynamo:
                    return "Download Script";
                // Unset gets a visible marker rather than an exception.
                case Enums.ContentTypes.Unset:
                    return "<error>";
                case Enums.ContentTypes.Video:
                    return "Start Video";
                case Enums.ContentTypes.WhitePaper:
                    return "Open Whitepaper";
                case Enums.ContentTypes.Blog:
                    return "Open Blog";
                // Reached only by a numeric value outside the named members, for example an
                // integer cast to the enum.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
