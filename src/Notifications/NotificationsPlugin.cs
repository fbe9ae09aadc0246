/*
 * Shows Windows toast notifications with an app logo, text and an optional downloaded hero image,
 * and reports their outcomes to a metrics plugin. ShowNotification builds the toast, subscribes to
 * its Activated, Dismissed and Failed events, stores the caller's callback keyed by the toast, and
 * shows it under a fixed app id. Each event handler records a metric and passes on to
 * CallbackFromToastNotification, which records availability and then removes and invokes the
 * stored callback. Errors while building or showing a toast are logged and recorded as
 * unavailability instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Amazon.Fuel.Common.Contracts;
using Amazon.Fuel.Common.Logging;
using Amazon.Fuel.Common.Resources;

#pragma warning disable CA1416 // Tells Sonar we're to ignore any test on platform (Windows / Linux)

namespace Amazon.Fuel.Plugin.Notifications
{
    public class NotificationsPlugin : INotificationsPlugin
    {
        private const string AppId = "Amazon.AmazonGamesApp";
        private const int MinOSMajorVersion = 10;

        private readonly IMetricsPlugin _metrics;

        /// <summary>
        /// True when the OS major version is at least 10; for example version 6.3 gives 6 &lt; 10,
        /// so ShowNotification returns without showing anything.
        /// </summary>
        private Lazy<bool> _notificationsSupported => new(() => System.Environment.OSVersion.Version.Major >= MinOSMajorVersion);

        /// <summary>
        /// Pending toasts and their callers' callbacks; an entry lives from just before Show until
        /// the toast's first Activated, Dismissed or Failed event.
        /// </summary>
        private readonly Dictionary<Windows.UI.Notifications.ToastNotification, Action<NotificationResponse>> _activeNotifications = new();

        public NotificationsPlugin(IMetricsPlugin metrics)
        {
            _metrics = metrics;
        }

        public void ShowNotification(string image, string text, bool longNotification, Action<NotificationResponse> callback)
        {
            try
            {
                // On unsupported systems the call returns silently: no callback runs and no metric
                // is recorded.
                if (!_notificationsSupported.Value) return;

                // https://docs.microsoft.com/en-us/windows/apps/design/shell/tiles-and-notifications/adaptive-interactive-toasts?tabs=xml

                // Construct the toast content
                var builder = new Microsoft.Toolkit.Uwp.Notifications.ToastContentBuilder()
                        .AddAppLogoOverride(new Uri("file:///" + Path.GetFullPath("Assets/logo.png")));

                if (!string.IsNullOrEmpty(image))
                {
                    // The image address is downloaded into a fresh temp file because the toast
                    // references its hero image through a local file URI.
                    string tempFile = Path.GetTempFileName();

                    using (var webClient = new System.Net.WebClient())
                    {
                        webClient.DownloadFile(image, tempFile);
                    }

                    builder.AddHeroImage(new Uri("file:///" + Path.GetFullPath(tempFile)));
                }

                var content = builder
                        .AddText(text)
                        .SetToastDuration(longNotification ? Microsoft.Toolkit.Uwp.Notifications.ToastDuration.Long : Microsoft.Toolkit.Uwp.Notifications.ToastDuration.Short)
                        .GetToastContent();

                // Create the toast notification
                var toast = new Windows.UI.Notifications.ToastNotification(content.GetXml());

                // Setup toast callbacks
                toast.Activated += ToastNotificationCallback_Activated;
                toast.Dismissed += ToastNotificationCallback_Dismissed;
                toast.Failed += ToastNotificationCallback_Failed;

                // Stored before Show so that an event raised as soon as the toast appears still
                // finds its callback.
                _activeNotifications[toast] = callback;

                // And send the notification
                Windows.UI.Notifications.ToastNotificationManager.CreateToastNotifier(AppId).Show(toast);
            }
            catch (Exception e)
            {
                // Any failure, including a failed download, is logged with the OS version and
                // recorded as availability 0, and the caller's callback is not invoked.
                FuelLog.Error(e, "ShowNotification Exception", new {System.Environment.OSVersion});

                _metrics.AddAvailabilityValue(
                    MetricStrings.SOURCE_Notifications,
                    MetricStrings.METRIC_Availability,
                    0
                );
            }
        }

        private void CallbackFromToastNotification(Windows.UI.Notifications.ToastNotification sender, NotificationResponse response)
        {
            // Activated and Dismissed count as available (1), Failed as unavailable (0).
            _metrics.AddAvailabilityValue(
                MetricStrings.SOURCE_Notifications,
                MetricStrings.METRIC_Availability,
                response == NotificationResponse.FAILED ? 0 : 1
            );

            // Removing the entry makes the callback run at most once per toast, even if further
            // events arrive for it.
            if (_activeNotifications.TryGetValue(sender, out var callback))
            {
                _activeNotifications.Remove(sender);
                callback(response);
            }
        }

        private void ToastNotificationCallback_Activated(Windows.UI.Notifications.ToastNotification sender, object args)
        {
            _metrics.AddCounter(
                MetricStrings.SOURCE_Notifications,
                MetricStrings.METRIC_Activated
            );

            CallbackFromToastNotification(sender, NotificationResponse.ACTIVATED);
        }

        private void ToastNotificationCallback_Dismissed(Windows.UI.Notifications.ToastNotification sender, object args)
        {
            _metrics.AddCounter(
                MetricStrings.SOURCE_Notifications,
                MetricStrings.METRIC_Dismissed
            );

            CallbackFromToastNotification(sender, NotificationResponse.DISMISSED);
        }

        private void ToastNotificationCallback_Failed(Windows.UI.Notifications.ToastNotification sender, object args)
        {
            // Failures add no counter; only the availability value of 0 is recorded.
            CallbackFromToastNotification(sender, NotificationResponse.FAILED);
        }
    }
}
