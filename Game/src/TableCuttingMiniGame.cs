using System;
using Game.MiniGame;
using UnityEngine;

/// <summary>
/// Ruler mini game: the cutter head follows the pointer along x, and cube progress is reported as a
/// fraction.
/// </summary>
public class TableCuttingMiniGame : BaseMiniGame
{
    [Header("Settings")] public Game.MiniGame.TableCutting.Table table;
    public TablePair[] tables;
    [Header("Debug")] public LayerMask moveAreaLayer;
    public bool isActiveTesting = false;

    public int tableIndex;

    private Vector3 _moveOffset;
    private Vector3 _targetPosition;
    private bool _isHiddenTutorial;
    private Vector3 _cutterHeadStartPosition;


    [Serializable]
    public class TablePair
    {
        public Texture2D tableTexture;
        public Sprite background;
        public Vector2 TableSize;
        public Vector2 RulerScale;
    }

    public event Action<float> OnProgressChanged;

    private void Awake()
    {
        _cutterHeadStartPosition = table.cutterHead.position;
    }

    protected override void OnMiniGameStart()
    {
        // A round played again starts with the cutter head back at its start.
        table.cutterHead.position = _cutterHeadStartPosition;
        table.rulerMeshRenderer.material.SetFloat("_RulerPosition", _cutterHeadStartPosition.x);
        _moveOffset = Vector3.zero;
        table.OnCubeReleased -= Table_OnCubeReleased;
        table.OnCubeReleased += Table_OnCubeReleased;
        table.OnTableCleaned -= Table_OnTableCleaned;
        table.OnTableCleaned += Table_OnTableCleaned;
        table.Init(tables[tableIndex]);

        // Set target to initial position
        _targetPosition = new Vector3(table.rulerMeshRenderer.material.GetFloat("_RulerPosition"), 0, 0);
    }

    private void Update()
    {
        MoveRuler();
    }


    private void MoveRuler()
    {
        bool canInteract = false;
        // determine which touch device status.
        if (Input.GetMouseButton(0))
        {
            // Input is processed only on a frame where the held pointer's ray, or the first touch's
            // ray, hits moveAreaLayer.
            canInteract = Physics.Raycast(miniGameCamera.ScreenPointToRay(Input.mousePosition), float.MaxValue, moveAreaLayer);
        }

        if (Input.touchCount > 0 && canInteract == false)
        {
            canInteract = Physics.Raycast(miniGameCamera.ScreenPointToRay(Input.touches[0].position), float.MaxValue, moveAreaLayer);
        }

        if (canInteract == false) return;

        // Ray check for click position
        Ray ray = miniGameCamera.ScreenPointToRay(Input.mousePosition);
        // Plane(up, -y + 0.0062) holds the points at table y - 0.0062; for example, a table at 0
        // gives -0.0062.
        table.plane = new Plane(Vector3.up, -table.transform.position.y + 0.0062f);
        table.plane.Raycast(ray, out float distance);
        Vector3 mousePosition = ray.GetPoint(distance);

        if (Input.GetMouseButton(0))
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Set move offset for center mouse movements on cutter head mesh
                _moveOffset = table.cutterHead.transform.position - mousePosition;
            }

            // Set Target : For harmonical gap distance between mouse and cutter hard movements; the
            // cutter head goes to the pointer plus the press offset, however long it is held.
            _targetPosition = mousePosition;
        }
    }


    private void FixedUpdate()
    {
        // apply the smooth interpolation of the ruler's position from its current location to the _targetPosition
        var position = Vector3.Lerp(table.cutterHead.transform.position, _targetPosition + _moveOffset, .925f);

        // the clamp of cutter movements horizontal from 11mm to 0
        position.x = Mathf.Clamp(position.x, 0.00043f, 0.011f);
        position.y = 0.01f;

        // apply the position to cutter head
        table.cutterHead.transform.position = position;
        table.rulerMeshRenderer.material.SetFloat("_RulerPosition", position.x);
    }


    private void Table_OnTableCleaned()
    {
        // One cleaned table ends the round; later refills don't finish it again.
        table.OnTableCleaned -= Table_OnTableCleaned;
        FinishMiniGame(1f);
    }

    private void Table_OnCubeReleased(int cleanedCubeCount, int totalCubeCount)
    {
        // For example, 3 of 12 cubes gives 0.25. A totalCubeCount of 0 makes the float division
        // NaN or infinity.
        var progress = (float)cleanedCubeCount / totalCubeCount;
        OnProgressChanged?.Invoke(progress);
    }
}
