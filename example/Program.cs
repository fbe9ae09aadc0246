/*
 * Runs the notifications plugin from the command line, with metrics printed to the console, and
 * prints the response, then the OS version.
 */
using System;
using Amazon.Fuel.Common.Contracts;
using Amazon.Fuel.Plugin.Notifications;
using Autofac;

namespace Example
{
    public class ConsoleMetrics : IMetricsPlugin
    {
        public void AddAvailabilityValue(string source, string metric, int value) => Console.WriteLine($"{source} {metric} {value}");

        public void AddCounter(string source, string metric) => Console.WriteLine($"{source} {metric}");
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<ExportModule>();
            builder.RegisterType<ConsoleMetrics>().As<IMetricsPlugin>();

            using var container = builder.Build();
            // The first argument is the notification text and must be present; the second, if
            // given, is passed as the image, otherwise null.
            container.Resolve<INotificationsPlugin>().ShowNotification(args.Length > 1 ? args[1] : null, args[0], false, response => Console.WriteLine(response));

            Console.WriteLine(Environment.OSVersion);
            // Blocks until Enter, so the container stays undisposed until Main ends.
            Console.ReadLine();
        }
    }
}
