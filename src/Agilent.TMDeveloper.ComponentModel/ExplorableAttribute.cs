/*
 * Attribute that marks a class or interface as explorable or not; it is used once per type and is
 * not inherited by derived types.
 */
using System;

namespace Agilent.TMDeveloper.ComponentModel
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false, AllowMultiple = false)]
    public sealed class ExplorableAttribute : Attribute
    {
        /// <summary>
        /// The parameterless form means explorable.
        /// </summary>
        public ExplorableAttribute()
        {
            Explorable = true;
        }

        public ExplorableAttribute(bool explorable)
        {
            Explorable = explorable;
        }

        public bool Explorable { get; private set; }
    }
}
