/*
 * Parameterless delegate with no return value, used by IScope and IServiceLocator for callbacks.
 */
namespace App.Reflection
{
    internal delegate void VoidCallback();
}
