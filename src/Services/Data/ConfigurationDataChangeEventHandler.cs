/*
 * Delegate type for handlers of configuration data change events.
 */
namespace Agilent.TMFramework.ComponentModel.Services.Data
{
    public delegate void ConfigurationDataChangeEventHandler(object sender, ConfigurationDataChangeEventArgs e);
}
