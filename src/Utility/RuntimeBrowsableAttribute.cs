using System;

namespace Agilent.TMFramework.ComponentModel.Utility
{
	/// <summary>
	/// Specifies whether a property is listed by <see cref="ITmRuntime.GetProperties()"/>. A property without it is listed.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class RuntimeBrowsableAttribute : Attribute
	{
		/// <summary>
		/// The property is listed at runtime.
		/// </summary>
		public static readonly RuntimeBrowsableAttribute Yes = new RuntimeBrowsableAttribute(true);

		/// <summary>
		/// The property is not listed at runtime.
		/// </summary>
		public static readonly RuntimeBrowsableAttribute No = new RuntimeBrowsableAttribute(false);

		/// <summary>
		/// The default, <see cref="Yes"/>; an attribute collection answers it for a property that is not marked.
		/// </summary>
		public static readonly RuntimeBrowsableAttribute Default = Yes;

		private bool m_browsable;

		/// <summary>
		/// Initializes a new instance of the RuntimeBrowsableAttribute class.
		/// </summary>
		/// <param name="browsable">True if the property is listed at runtime.</param>
		public RuntimeBrowsableAttribute(bool browsable)
		{
			m_browsable = browsable;
		}

		/// <summary>
		/// Gets whether the property is listed at runtime.
		/// </summary>
		public bool Browsable
		{
			get { return m_browsable; }
		}
	}
}
