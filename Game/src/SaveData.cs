using System;


/// <summary>
/// Serileştirilebilecek oyunun kaydedilme datasının container yapısı.
/// </summary>
[Serializable]
public class SaveData
{
    /// <summary>
    /// A new SaveData starts with both fields at zero.
    /// </summary>
    public int playerLinearLevelIndex;
    public int gamePoints;
}
