/*
 * Declares a contract that exposes an AttributeCollection through a read-only Attributes property.
 */
using System.ComponentModel;

namespace System
{
	public interface IPropertyDescriptorAttribute
    {
		AttributeCollection Attributes { get; }
    }
}
