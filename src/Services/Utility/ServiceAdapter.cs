/*
 * Base for named service adapters; the name comes from the component's site when one exists,
 * otherwise from a local field.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace Agilent.TMFramework.ComponentModel.Services.Utility
{
	[DesignerCategory("Code"), DesignerSerializer(typeof(AdapterSerializer), typeof(CodeDomSerializer))]
	public abstract class ServiceAdapter : TmServiceComponent
	{
		public ServiceAdapter() : base()
		{
		}
		public ServiceAdapter(IServiceContainer serviceContainer) : base(serviceContainer)
		{
		}

		string m_name = "Default";

		[ReadOnly(true), DefaultValue("Default")]
		public string AdapterName {
			get 
			{
				if (Site == null) 
				{
					return m_name;
				} 
				else 
				{
					return Site.Name;
				}
			}
			// Setting while sited renames the site, leaving the field at its last unsited value.
			set 
			{
				if (Site == null) 
				{
					m_name = value;
				}
				else 
				{
					Site.Name = value;
				}
			}
		}
	}
}
