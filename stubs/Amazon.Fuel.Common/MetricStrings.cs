// Stands in for the Amazon Games app's common library, which can't be had.
namespace Amazon.Fuel.Common.Resources
{
    public static class MetricStrings
    {
        public const string SOURCE_Notifications = "Notifications";
        public const string METRIC_Availability = "Availability";
        public const string METRIC_Activated = "Activated";
        public const string METRIC_Dismissed = "Dismissed";
    }
}
