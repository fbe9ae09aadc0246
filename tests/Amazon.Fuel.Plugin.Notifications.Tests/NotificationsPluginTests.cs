/*
 * Tests the notifications plugin through Autofac. xUnit builds a fresh instance per test, so each
 * test gets its own container from ExportModule with a RecordingMetrics instance registered as
 * IMetricsPlugin. Metrics calls land in a list the tests can assert on.
 */
using System.Collections.Generic;
using Amazon.Fuel.Common.Contracts;
using Autofac;
using Xunit;

namespace Amazon.Fuel.Plugin.Notifications.Tests
{
    public class NotificationsPluginTests
    {
        private class RecordingMetrics : IMetricsPlugin
        {
            /// <summary>
            /// Each call appends one "source metric [value]" line, so the count and order of
            /// metrics calls can be checked.
            /// </summary>
            public readonly List<string> Calls = new();

            public void AddAvailabilityValue(string source, string metric, int value) => Calls.Add($"{source} {metric} {value}");

            public void AddCounter(string source, string metric) => Calls.Add($"{source} {metric}");
        }

        private readonly RecordingMetrics _metrics = new();

        private readonly IContainer _container;

        public NotificationsPluginTests()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<ExportModule>();
            builder.RegisterInstance(_metrics).As<IMetricsPlugin>();
            _container = builder.Build();
        }

        [Fact]
        public void ResolvesOneSharedNotificationsPlugin()
        {
            var plugin = _container.Resolve<INotificationsPlugin>();

            Assert.IsType<NotificationsPlugin>(plugin);
            // Getting the same object from two resolves shows that the registration is shared
            // within the container.
            Assert.Same(plugin, _container.Resolve<INotificationsPlugin>());
        }

        [Fact]
        public void ShowNotificationBeforeWindows10ReturnsAtOnce()
        {
            var called = false;

            _container.Resolve<INotificationsPlugin>().ShowNotification("http://localhost/hero.png", "Ready", false, _ => called = true);

            Assert.Empty(_metrics.Calls);
            Assert.False(called);
        }
    }
}
