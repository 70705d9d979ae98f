/// <summary>
/// Holds string keys for stored settings, each string equal to its constant's name.
/// </summary>
public static class PlayerPrefKeys
{
    public const string IsVibrationEnabled = "IsVibrationEnabled";
    public const string DynamicSettingsTestResult = "DynamicSettingsTestResult";
    public const string DynamicSettingsTestMinRequiredFPS = "DynamicSettingsTestMinRequiredFPS";
}
