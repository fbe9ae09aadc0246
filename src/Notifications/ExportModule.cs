/*
 * Registers the notifications plugin with Autofac as the single shared INotificationsPlugin for
 * the container.
 */
using Amazon.Fuel.Common.Contracts;
using Autofac;

namespace Amazon.Fuel.Plugin.Notifications
{
    public class ExportModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<NotificationsPlugin>().As<INotificationsPlugin>().SingleInstance();
        }
    }
}
