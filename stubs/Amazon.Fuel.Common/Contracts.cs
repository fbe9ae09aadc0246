// Stands in for the Amazon Games app's common library, which can't be had.
using System;

namespace Amazon.Fuel.Common.Contracts
{
    public enum NotificationResponse
    {
        ACTIVATED,
        DISMISSED,
        FAILED
    }

    public interface INotificationsPlugin
    {
        void ShowNotification(string image, string text, bool longNotification, Action<NotificationResponse> callback);
    }

    public interface IMetricsPlugin
    {
        void AddAvailabilityValue(string source, string metric, int value);

        void AddCounter(string source, string metric);
    }
}
