using System.Collections.Generic;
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

   [Header("Difficulty")]
   public int difficultyLevel;

   /// <summary>
   /// The order in play: RemoteConfigs.LevelOrder when remote settings are active and it is set, else levelOrder.
   /// </summary>
   public string MiniGameOrder => isActiveRemoteSettings && !string.IsNullOrEmpty(RemoteConfigs.LevelOrder) ? RemoteConfigs.LevelOrder : levelOrder;

   /// <summary>
   /// Kept out of the asset so runtime progress never gets saved; starts at -1.
   /// </summary>
   [System.NonSerialized] public int PlayerLinearLevelIndex = -1;

   [System.NonSerialized] public int GamePoints = 0;

   /// <summary>
   /// What SaveManager stores; it copies the two runtime fields above in on load and out on save.
   /// </summary>
   [System.NonSerialized] public SaveData SaveData = new SaveData();

   /// <summary>
   /// LevelTime of a failed game, by its ID, so the next try goes on adding to it.
   /// </summary>
   [System.NonSerialized] public Dictionary<int, float> PreviousLevelTime = new Dictionary<int, float>();

    public void OnBeforeSerialize()
    {
        
    }

    public void OnAfterDeserialize()
    {
        IsActiveCreativeScenario = isActiveCreativeScenario;
    }
}
