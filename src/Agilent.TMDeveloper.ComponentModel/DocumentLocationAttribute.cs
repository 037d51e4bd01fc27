/*
 * Attaches a list of document location strings to a class or interface and names a designer
 * serializer type for it. The one-, two- and three-string constructors each wrap their arguments
 * in an array and pass it to the params constructor, so empty strings are filtered out in one
 * place before the array is stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using Agilent.TMDeveloper.ComponentModel.Utility;

namespace Agilent.TMDeveloper.ComponentModel
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    [DesignerSerializer("Agilent.TMDeveloper.Design.DocumentLocationAttributeSerializer, " + AssemblyNames.Design, typeof(CodeDomSerializer))]
    public sealed class DocumentLocationAttribute : Attribute
    {
        private string[] m_vals;

        public DocumentLocationAttribute(params string[] urlLocations)
        {
            var newVals = new List<string>(urlLocations);
            // Only exact empty strings are removed and null entries stay, so ("a", "", null)
            // yields {"a", null}.
            newVals.RemoveAll(val => val == string.Empty);

            m_vals = newVals.ToArray();
        }

        public DocumentLocationAttribute(
            string val)
            : this(new[] { val })
        {
            /* Empty. */
        }

        public DocumentLocationAttribute(
            string val1,
            string val2)
            : this(new[] { val1, val2 })
        {
            /* Empty. */
        }

        public DocumentLocationAttribute(
            string val1,
            string val2,
            string val3)
            : this(new[] { val1, val2, val3 })
        {
            /* Empty. */
        }

        [System.ComponentModel.TypeConverter(typeof(TmStringArrayTypeConverter))]
        public string[] DocumentLocation
        {
            get { return m_vals; }
            // The setter stores the given array as it is, without the empty-string filtering that
            // the constructor applies.
            set { m_vals = value; }
        }
    }
}
