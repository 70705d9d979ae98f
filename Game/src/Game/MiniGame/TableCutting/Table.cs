/*
 * Builds a grid of Cube objects over a background sprite and starts a new grid once half of them
 * are released. Init clears the old cubes, scales and moves the ruler, lays out the grid and packs
 * the table texture's colours into a shader texture. Each cube release then goes through
 * Cube_OnReleased, which reports progress and, at the halfway point, swaps in another table pair's
 * grid. _releasedCubeCount and _totalCubeCount are shared across these steps.
 */
using System;
using Game.Data;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game.MiniGame.TableCutting
{
    public class Table : MonoBehaviour
    {
        [Header("Settings")] public Cube cubePrefab;
        public Transform ruler;
        public Rigidbody rulerRigidbody;
        public SpriteRenderer background;
        public MeshRenderer rulerMeshRenderer;
        public Transform cutterHead;
        [HideInInspector] public Plane plane;

        [Header("Table")] public Vector2 tableSize;
        public float cubeSize;
        private int _totalCubeCount;
        private int _releasedCubeCount;

        public event Action OnTableCleaned;
        public event Action<int, int> OnCubeReleased;

        public void Init(TableCuttingMiniGame.TablePair tablePair)
        {
            // The object is reused when the level comes round again, so the last round's cubes go and
            // the count starts over.
            foreach (var cube in GetComponentsInChildren<Cube>(true))
                Destroy(cube.gameObject);
            _releasedCubeCount = 0;
            tableSize = tablePair.TableSize;
            // X and Z both use RulerScale.x over 10, while Y uses RulerScale.y over 100, e.g. (20,
            // 50) gives (2, 0.5, 2).
            ruler.localScale = new Vector3(tablePair.RulerScale.x / 10f, tablePair.RulerScale.y / 100f,
                tablePair.RulerScale.x / 10f);
            var position = ruler.localPosition;
            position = new Vector3(position.x, 0f, position.z);
            ruler.localPosition = position;
            SetTable();
            SetRuler();
            CreateTable(tablePair.tableTexture);
        }

        private void SetTable()
        {
            var tableBounds = background.bounds;
            var leftDownPos = tableBounds.min + new Vector3(cubeSize * 0.5f, cubeSize * 0.5f, 0f);
            var rightUpPos = tableBounds.max - new Vector3(cubeSize * 0.5f, cubeSize * 0.5f, 0f);
            // Division truncates, e.g. a 3 by 2 table with cubeSize 1 gives 3 columns, 2 rows and
            // 6 cubes, and a size under cubeSize gives 0 and no cubes.
            var c = (int)(tableSize.x / cubeSize);
            var r = (int)(tableSize.y / cubeSize);
            _totalCubeCount = c * r;
            var pos = transform.position;
            for (var i = 0; i < c; i++)
            {
                for (var j = 0; j < r; j++)
                {
                    var cube = Instantiate(cubePrefab, transform);
                    cube.OnReleased += Cube_OnReleased;
                    var localPosition = cube.transform.localPosition;
                    localPosition = new Vector3(localPosition.x,
                        localPosition.y, localPosition.z != 0 ? localPosition.z : pos.z);
                    cube.transform.localPosition = localPosition;
                    cube.transform.localScale = new Vector3(cubeSize, 10, cubeSize);
                    // With 3 columns the i values 0, 1, 2 map to 0, 0.5 and 1 across the inset
                    // bounds. A single column or row stays at the lower-left edge instead of
                    // dividing by zero.
                    var t = new Vector2(c > 1 ? (float)i / (c - 1) : 0f, r > 1 ? (float)j / (r - 1) : 0f);
                    cube.transform.position = new Vector3(Mathf.Lerp(leftDownPos.x, rightUpPos.x, t.x),
                        Mathf.Lerp(leftDownPos.y, rightUpPos.y, t.y), leftDownPos.z);
                    cube.SetColor(RandomGenerator.GetRandomColor());
                }
            }
        }

        private void SetRuler()
        {
            // GetComponentInChildren checks this object before its children, so the bounds come
            // from the first renderer found in that order.
            var shapeBounds = GetComponentInChildren<Renderer>().bounds;
            var rulerPos = ruler.position;
            var position = new Vector3(shapeBounds.min.x - cubeSize,
                shapeBounds.center.y - cubeSize * 0.5f, rulerPos.z);
            // The ruler moves halfway from where it is toward a point one cube left of the shape
            // and half a cube below its centre.
            ruler.position = Vector3.Lerp(rulerPos, position, 0.5f);
            gameObject.SetActive(true);
        }

        private void CreateTable(Texture2D texture)
        {
            var pixelsCount = texture.width * texture.height;
            // Pixels go into one column in row-major order, so pixel (x, y) lands at row y * width
            // + x, e.g. (1, 2) in a 4-wide texture lands at row 9. Black pixels are not written.
            var cubePoints = new Texture2D(1, pixelsCount, TextureFormat.RGBA32, false);
            var i = 0;
            for (var y = 0; y < texture.height; y++)
            {
                for (var x = 0; x < texture.width; x++)
                {
                    if (texture.GetPixel(x, y) != Color.black)
                    {
                        cubePoints.SetPixel(0, i, texture.GetPixel(x, y));
                    }

                    i++;
                }
            }

            cubePoints.Apply();
            GetComponentInChildren<Renderer>().material.SetTexture("_CubesInfo", cubePoints);
        }

        private void Cube_OnReleased()
        {
            var previousCubeCount = _releasedCubeCount;
            _releasedCubeCount++;
            OnCubeReleased?.Invoke(_releasedCubeCount, _totalCubeCount);
            // Fires only when the count reaches half the total, e.g. with 9 cubes on the 5th release
            // and with 8 on the 4th.
            if (previousCubeCount < _totalCubeCount * 0.5f && _releasedCubeCount >= _totalCubeCount * 0.5f)
            {
                // Random.Range with ints excludes 4, so with 10 pairs at level 2 the index is 7, 6
                // or 5.
                var tablePair =
                    TableCuttingData.GetTablePair(
                        TableCuttingData.TablePairCount - (GameManager.Instance.LevelNumber + Random.Range(1, 4)));
                // SetTable spawns a fresh grid of the fetched pair's size and recomputes
                // _totalCubeCount before the released count restarts at 0; the old grid's cubes no
                // longer count.
                foreach (var cube in GetComponentsInChildren<Cube>(true))
                    cube.OnReleased -= Cube_OnReleased;
                // The handlers are removed before SetTable runs, because removing them afterwards
                // would also detach the new grid's cubes.
                tableSize = tablePair.TableSize;
                SetTable();
                _releasedCubeCount = 0;

                OnTableCleaned?.Invoke();
            }
        }

        private void OnDrawGizmos()
        {
        }
    }
}
