using System;

namespace Agilent.TMFramework.ComponentModel
{
	/// <summary>
	/// Specifies whether and how a property of a component is published.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class PublishActionAttribute : Attribute
	{
		private PublishActions m_action;

		/// <summary>
		/// Initializes a new instance of the PublishActionAttribute class.
		/// </summary>
		/// <param name="action">How the property is published.</param>
		public PublishActionAttribute(PublishActions action)
		{
			m_action = action;
		}

		/// <summary>
		/// Gets how the property is published.
		/// </summary>
		public PublishActions Action
		{
			get { return m_action; }
		}
	}
}
