/*
 * Attribute that can be applied several times to one class; each instance names a report template,
 * an optional system and a template id.
 */
using System;

namespace Agilent.TMDeveloper.ComponentModel
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ReportTemplateAttribute : Attribute
    {
        public ReportTemplateAttribute(string template)
        {
            Template = template;
            // System is an empty string rather than null when no system is given.
            System = string.Empty;
        }

        public ReportTemplateAttribute(string template, string system)
        {
            Template = template;
            System = system;
        }

        public ReportTemplateAttribute(string template, string system, string templateId)
        {
            Template = template;
            System = system;
            TemplateId = templateId;
        }

        public string Template { get; private set; }

        public string System { get; private set; }

        /// <summary>
        /// Stays null unless the three-argument constructor or an initializer sets it.
        /// </summary>
        public string TemplateId { get; set; }

        /// <summary>
        /// Each read builds a new instance.
        /// </summary>
        public static ReportTemplateAttribute Default => new ReportTemplateAttribute(string.Empty, string.Empty);
    }
}
