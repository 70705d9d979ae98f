namespace TalbeVik.Network
{
    /// <summary>
    /// Base of the SDK's web service clients.
    /// </summary>
    internal abstract class Base
    {
    }
}
