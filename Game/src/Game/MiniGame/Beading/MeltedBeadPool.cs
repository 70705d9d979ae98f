using UnityEngine;

namespace Game.MiniGame.Beading;

/// <summary>
/// Spawns the melted beads that fill a finished box.
/// </summary>
public class MeltedBeadPool : MonoBehaviour
{
    [SerializeField] public MeltedBead meltedBeadPrefab;

    public static MeltedBeadPool Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void SpawnBead(Vector3 position, Transform parent)
    {
        Instantiate(meltedBeadPrefab, position, Quaternion.identity, parent);
    }
}
