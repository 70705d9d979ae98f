/*
 * Builds one pair of halves and watches them until both are gone. Init clones the first child
 * twice into two HalfObjects that share an id, mesh and material. Each clone is placed at a random
 * point in the given bounds at height 0.1, and the pair subscribes to its events. When both halves
 * report being placed, the pair disables them both. When neither half is active any more, it
 * clears IsActive and raises its own OnDisabled, which ObjectsSpawner listens to.
 */
using System;
using UnityEngine;

namespace Game.MiniGame.HalfMatching
{
    public class PairObjects : MonoBehaviour
    {
        /// <summary>
        /// When true, meshes[0] is always used; in both cases meshes needs at least one entry.
        /// </summary>
        public bool useSameMesh;
        public Mesh[] meshes;

        public bool IsActive { get; private set; }
        private readonly HalfObject[] _halfObjects = new HalfObject[2];
        public event Action OnDisabled;

        public void Init(int id, Material material, Bounds bounds)
        {
            var parentId = id;
            // The integer Range excludes its upper bound, so three meshes give an index of 0, 1 or
            // 2. The index is drawn even when useSameMesh ignores it.
            var meshIndex = UnityEngine.Random.Range(0, meshes.Length);

            var selectedMesh = useSameMesh ? meshes[0] : meshes[meshIndex];

            IsActive = true;
            
            // Half objelerin karışması için
            
            HalfObject halfObject1 = CreateHalfObject(parentId, selectedMesh, material);
            // Both halves get parentId, the value the merge place compares to pair them.
            HalfObject halfObject2 = CreateHalfObject(parentId, selectedMesh, material);

            _halfObjects[0] = halfObject1;
            _halfObjects[1] = halfObject2;

            // Event'ler
            halfObject1.OnPlaced += HalfObject_OnPlaced;
            halfObject2.OnPlaced += HalfObject_OnPlaced;

            halfObject1.OnDisabled += HalfObject_OnDisabled;
            halfObject2.OnDisabled += HalfObject_OnDisabled;

            // Spawnlanacak objelerin konumlandırılması
            halfObject1.transform.position = new Vector3(
                UnityEngine.Random.Range(bounds.min.x, bounds.max.x),
                0.1f,
                UnityEngine.Random.Range(bounds.min.z, bounds.max.z)
            );
            halfObject2.transform.position = new Vector3(
                UnityEngine.Random.Range(bounds.min.x, bounds.max.x),
                0.1f,
                UnityEngine.Random.Range(bounds.min.z, bounds.max.z)
            );
        }
        
        /// <summary>
        /// Half obje oluştur
        /// </summary>
        private HalfObject CreateHalfObject(int id, Mesh mesh, Material material)
        {
            // Child 0 is the template. Clones are parented under this transform and so are added
            // after it, which keeps the template at index 0 for the second call.
            var child = transform.GetChild(0);
            var childRotation = child.rotation;
            
            var objectCollider = child.GetComponent<Collider>();
            
            // The "Lock" exclusion is set on the template before cloning, so the clone starts with
            // it too.
            objectCollider.excludeLayers = 1 << LayerMask.NameToLayer("Lock");
            
            var prefab = Instantiate(child, transform.position, childRotation, transform);
            
            var halfObject = prefab.GetComponent<HalfObject>();
            halfObject.Init(
                id,
                prefab.GetComponent<Collider>(),
                prefab.GetComponent<Rigidbody>()
                );

            prefab.GetComponent<MeshFilter>().sharedMesh = mesh;
            halfObject.ChangeMaterial(material);

            // The clone is activated whatever the template's active state is.
            halfObject.gameObject.SetActive(true);
            
            return halfObject;
        }

        /// <summary>
        /// Bu iki obje de yerleştirilince
        /// </summary>
        private void HalfObject_OnPlaced()
        {
            // The first placed half finds its partner not yet placed and returns, so only the
            // second placement disables the pair.
            foreach (var halfObject in _halfObjects)
            {
                if (!halfObject.IsPlaced) return;
            }

            foreach (var halfObject in _halfObjects)
            {
                halfObject.Disable();
            }
        }

        /// <summary>
        /// Bu iki obje de devre dışı kalınca
        /// </summary>
        private void HalfObject_OnDisabled()
        {
            foreach (var halfObject in _halfObjects)
            {
                // Each half's Disable ends by calling this handler, so the first call returns
                // while its partner is still shrinking.
                if (halfObject.gameObject.activeInHierarchy) return;
            }

            // IsActive drops only after both halves are inactive, just before the spawner is told.
            IsActive = false;
            OnDisabled?.Invoke();
        }
    }
}
