/*
 * Stores keyword strings on a class or interface. Each fixed-count constructor wraps its arguments
 * in an array and passes it to the params constructor, which removes empty strings before storing
 * the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using Agilent.TMDeveloper.ComponentModel.Utility;

namespace Agilent.TMDeveloper.ComponentModel
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    [DesignerSerializer("Agilent.TMDeveloper.Design.KeywordsAttributeSerializer, " + AssemblyNames.Design, typeof (CodeDomSerializer))]
    public sealed class KeywordsAttribute : Attribute
    {
        private string[] m_vals;

        public KeywordsAttribute(params string[] vals)
        {
            var newVals = new List<string>(vals);
            // For example, ("x", "", "y") stores {"x", "y"}; a null entry is kept because only
            // string.Empty matches.
            newVals.RemoveAll(val => val == string.Empty);

            m_vals = newVals.ToArray();
        }

        public KeywordsAttribute(
            string val)
            : this(new[] { val })
        {
            /* Empty. */
        }

        public KeywordsAttribute(
            string val1,
            string val2)
            : this(new[] { val1, val2 })
        {
            /* Empty. */
        }

        public KeywordsAttribute(
            string val1,
            string val2,
            string val3)
            : this(new[] { val1, val2, val3 })
        {
            /* Empty. */
        }

        [System.ComponentModel.TypeConverter(typeof(TmStringArrayTypeConverter))]
        public string[] Keywords
        {
            get { return m_vals; }
            // Assigning here replaces the array directly, so empty strings set this way are kept.
            set { m_vals = value; }
        }
    }
}
