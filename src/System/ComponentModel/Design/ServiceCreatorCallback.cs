/*
 * Declares a callback that gets the container and the requested Type and returns an object, as the
 * callback overloads of AddService expect.
 */
namespace System.ComponentModel.Design
{
    public delegate object ServiceCreatorCallback(IServiceContainer container, Type serviceType);
}
