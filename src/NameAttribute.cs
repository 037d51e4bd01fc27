using System;
using System.ComponentModel;

namespace Agilent.TMFramework.ComponentModel
{

	/// <summary>
	/// This allows you to specify a more user friendly alias for display in limits, and attributes in the OnLine Measurement Designer
	/// This can be used on properties as well as the class itself.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface)]
	public class NameAttribute: Attribute
	{
		string m_val=string.Empty;
		/// <summary>
		/// Constructor for Alias Attribute.
		/// </summary>
		/// <param name="val">Alias name to be used.</param>
		public NameAttribute(string val)
		{
			m_val = val;
		}
		/// <summary>
		/// Gets and sets the Attribute name.
		/// </summary>
		public string Name
		{
			get{return m_val;}
			set{m_val = value;}
		}

		/// <summary>
		/// Determines if our attribute is default, if it's empty, then it's default.
		/// </summary>
		/// <returns></returns>
		public override bool IsDefaultAttribute()
		{
			if (m_val == string.Empty)
				return true;
			else
				return false;
		}
	}
}
