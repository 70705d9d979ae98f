using UnityEngine;

namespace Boot.Scenes
{
    /// <summary>
    /// A mini-game's UI sits under the gameplay panel in the scene; the boot scene builds the games before its panels, so
    /// the UI moves there as the scene wakes. Without a gameplay panel (a game built alone) it stays where it was built.
    /// </summary>
    public class UnderGameplayPanel : MonoBehaviour
    {
        private void Awake()
        {
            var panel = FindObjectOfType<GameplayPanel>();
            if (panel != null) transform.SetParent(panel.transform, false);
        }
    }

    /// <summary>
    /// Keeps a prefab that a game reads in its Awake out of play afterwards, as a prefab asset is: it goes inactive once
    /// the objects before it have awoken.
    /// </summary>
    public class PrefabAsset : MonoBehaviour
    {
        public GameObject prefab;

        private void Awake() => prefab.SetActive(false);
    }
}
