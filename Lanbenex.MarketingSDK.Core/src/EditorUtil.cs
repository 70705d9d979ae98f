namespace Lanbenex.MarketingSDK.Core
{
    /// <summary>
    /// Checks the SDK's set-up when its object is edited in the editor; a player build has nothing to check.
    /// </summary>
    public static class EditorUtil
    {
        public static void OnValidate()
        {
        }
    }
}
