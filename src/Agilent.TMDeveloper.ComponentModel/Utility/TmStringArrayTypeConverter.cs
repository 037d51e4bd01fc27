/*
 * Converts between a string array and one comma-separated string: ConvertFrom splits on commas and
 * trims each piece, and ConvertTo joins the elements with a comma and a space. Any other source or
 * destination type goes to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Agilent.TMDeveloper.ComponentModel.Utility
{
    /// <summary>
    /// Converts a string array to one comma-separated string and back.
    /// </summary>
    public class TmStringArrayTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            // Empty pieces are kept. For example, " a, b ,,c" gives {"a", "b", "", "c"}, and an
            // empty string gives one empty element.
            string[] vals = text.Split(',');
            for (int i = 0; i < vals.Length; i++)
            {
                vals[i] = vals[i].Trim();
            }
            return vals;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            string[] vals = value as string[];
            if (destinationType == typeof(string) && vals != null)
            {
                // Joining with ", " means a converted array reads back as the same elements,
                // unless an element itself contains a comma or has leading or trailing spaces.
                return string.Join(", ", vals);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
