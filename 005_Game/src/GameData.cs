using UnityEngine;

[CreateAssetMenu]
public class GameData : ScriptableObject, ISerializationCallbackReceiver
{
   [Header("Active Remote Settings")] 
   public bool isActiveRemoteSettings = false;
   
   [Header("Creative Controller")] [SerializeField]
   private bool isActiveCreativeScenario;

   /// <summary>
   /// Static, so Unity never saves it and all instances share it.
   /// </summary>
   public static bool IsActiveCreativeScenario = false;
   
   [Header("Level Order")]
   public string levelOrder;

   /// <summary>
   /// Kept out of the asset so runtime progress never gets saved; starts at -1.
   /// </summary>
   [System.NonSerialized] public int PlayerLinearLevelIndex = -1;

   [System.NonSerialized] public int GamePoints = 0;

    public void OnBeforeSerialize()
    {
        
    }

    public void OnAfterDeserialize()
    {
        
    }
}
