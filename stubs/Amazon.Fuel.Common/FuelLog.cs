// Stands in for the Amazon Games app's common library, which can't be had.
using System;

namespace Amazon.Fuel.Common.Logging
{
    public static class FuelLog
    {
        public static void Error(Exception e, string message, object data)
        {
            Console.Error.WriteLine($"{message}: {e} {data}");
        }
    }
}
