/*
 * Gives the display label for a content type through a WPF binding. Null becomes an empty string,
 * and ConvertBack throws, so bindings must be one way.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using DORRENO.CALTANOR.AlroTia.DataModel;

namespace DORRENO.CALTANOR.AlroTia
{
    internal class ConverterContentTypes : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return string.Empty;

            // At run time any other type is rejected; the designer passes it through unchanged on
            // the next line.
            if (!(value is Enums.ContentTypes) && !DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                throw new ArgumentException("Value was not an content type and could not be converted.", nameof(value));
            if (!(value is Enums.ContentTypes)) return value;

            switch ((Enums.ContentTypes)value)
            {

                // These labels differ from the run-text converter: Macro shows as "App" here and
                // as "Run App" there.
                case Enums.ContentTypes.Macro:
                    return "App";
                case Enums.ContentTypes.Family:
                    return "Family";
                case Enums.ContentTypes.Rvt:
                    return "Revit Project";
                case Enums.ContentTypes.Dynamo:
                    return "Dynamo Script";
                // Unlike in the run-text converter, Unset gets a normal label here rather than an
                // error marker.
                case Enums.ContentTypes.Unset:
                    return "All Content Types";
                case Enums.ContentTypes.Video:
                    return "Video";
                case Enums.ContentTypes.WhitePaper:
                    return "Whitepaper";
                case Enums.ContentTypes.Blog:
                    return "Blog";
                // An enum value with no named member, such as one cast from an integer, throws
                // here.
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
