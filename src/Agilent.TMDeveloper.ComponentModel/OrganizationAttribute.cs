/*
 * Attribute that carries an organization string for a class or interface.
 */
using System;

namespace Agilent.TMDeveloper.ComponentModel
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class OrganizationAttribute : Attribute
    {
        /// <summary>
        /// Organization stays null, because nothing assigns it here.
        /// </summary>
        public OrganizationAttribute() {}

        public OrganizationAttribute(string organization)
        {
            Organization = organization;
        }

        public string Organization { get; private set; }
    }
}
