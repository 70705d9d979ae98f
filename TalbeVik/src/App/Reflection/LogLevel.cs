/*
 * Log severity levels numbered from Default 0 up to Critical 5.
 */
namespace App.Reflection
{
    internal enum LogLevel
    {
        Default = 0,
        Low = 1,
        Medium = 2,
        High = 3,
        Urgent = 4,
        Critical = 5,
    }
}
