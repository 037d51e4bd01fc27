/*
 * Extends IServiceProvider with members that register a service by Type and remove it. A service
 * can be registered as a ready instance or as a ServiceCreatorCallback. Each register and remove
 * method also has an overload that takes a bool promote argument.
 */
namespace System.ComponentModel.Design
{
    public interface IServiceContainer : IServiceProvider
    {
        void AddService(Type serviceType, object serviceInstance);
        void AddService(Type serviceType, ServiceCreatorCallback callback);
        void AddService(Type serviceType, object serviceInstance, bool promote);
        void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote);

        void RemoveService(Type serviceType);
        void RemoveService(Type serviceType, bool promote);
    }
}
