/*
 * Service contract that returns the available extender providers as an array.
 */
namespace System.ComponentModel.Design
{
    public interface IExtenderListService
    {
        IExtenderProvider[] GetExtenderProviders();
    }
}
