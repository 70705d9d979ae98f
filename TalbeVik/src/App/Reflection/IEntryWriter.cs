/*
 * Contract for writing any source object at a LogLevel, with optional context.
 */
namespace App.Reflection
{
    internal interface IEntryWriter
    {
        void Write(object source, LogLevel level, object context = null);
    }
}
