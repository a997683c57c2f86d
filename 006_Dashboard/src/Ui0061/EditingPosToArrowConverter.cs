using System;
using System.Globalization;
using System.Windows.Data;

namespace Ui0061
{
    /// Cast from EditingPos to an arrow glyph; matching and not matching values get different glyphs.
    public sealed class EditingPosToArrowConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="type">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type type, object parameter, CultureInfo culture)
        {
            if (!(value is ProgramablePosition))
            {
                return false;
            }

            var editingPosition = (ProgramablePosition)value;
            var myPosition = (ProgramablePosition)parameter;

            if (editingPosition != myPosition)
            {
                return char.ConvertFromUtf32(0xE70D);
            }

            return char.ConvertFromUtf32(0xE70E);
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="type">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
