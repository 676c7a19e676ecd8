/*
 * Maps an industry value to its display name for one-way WPF bindings. The checks mirror the
 * content-type converters: null gives an empty string, and a wrong type throws at run time but
 * passes through in the designer. ConvertBack throws.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using DORRENO.CALTANOR.AlroTia.DataModel;

namespace DORRENO.CALTANOR.AlroTia
{
    internal class ConverterIndustries : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return string.Empty;

            // Calling DesignerProperties.GetIsInDesignMode on a fresh DependencyObject tells
            // whether the designer, rather than the running application, is asking.
            if (!(value is Enums.Industries) && !DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                throw new ArgumentException("Value was not an industry and could not be converted.", nameof(value));
            if (!(value is Enums.Industries)) return value;

            switch ((Enums.Industries)value)
            {
                case Enums.Industries.Architecture:
                    return "Architecture";
                case Enums.Industries.CadBimManagement:
                    return "CAD/BIM Management";
                case Enums.Industries.Civil:
                    return "Civil Engineering & Survey";
                case Enums.Industries.Construction:
                    return "Construction";
                case Enums.Industries.FacilitiesManagement:
                    return "Facilities Management";
                case Enums.Industries.MEP:
                    return "MEP Engineering";
                case Enums.Industries.Owner:
                    return "Owners";
                case Enums.Industries.Structural:
                    return "Structural Engineering";
                // Unset is a named member, so it returns a label here rather than reaching the
                // default branch.
                case Enums.Industries.Unset:
                    return "All Industries";
                // Only values without a named member, such as an arbitrary integer cast to
                // Industries, reach this branch and throw.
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
