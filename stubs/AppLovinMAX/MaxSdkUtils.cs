// Stand-in for the AppLovin MAX SDK (MaxSdkUtils): the screen's density and Android's tablet rule (600 dp or wider).
using UnityEngine;

public static class MaxSdkUtils
{
    public static float GetScreenDensity() => Screen.dpi / 160f;

    public static bool IsTablet() => Mathf.Min(Screen.width, Screen.height) / GetScreenDensity() >= 600f;
}
