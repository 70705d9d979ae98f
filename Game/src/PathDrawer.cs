using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws NodeCount copies of NodeMesh every frame. While the left mouse button is held, the node
/// matrices are rebuilt first. FixedUpdate steps through the firing modes.
/// </summary>
public class PathDrawer : MonoBehaviour
{
    //Node settings
    [Header("Node Settings")]
    public Mesh NodeMesh;
    public Material NodeMaterial;
    public int NodeCount = 10;
    public float nodeScale = 1;

    //The max distance of the arc
    public float MaxDistance = 1;
    //The min distance of the arc
    public float MinDistance = 1;
    //The width of the arc
    public float Width = 1;
    //Used to change the shape of the arc
    public AnimationCurve curve;

    private Quaternion defaultRotation;
    private Vector3 defaultScale;
    private List<Matrix4x4> nodeMatrices;
    private float distance;
    private float x;
    private float y;

    [Space]
    [Header("Projectile Settings")]
    public Rigidbody ProjectilePrefab;
    public float Speed = 150f;
    private bool shoot = false;
    private FiringMode firingMode = FiringMode.Ready;
    private float timeElapsed = 0.0f;
    private Vector3 currentDirection;

    enum FiringMode
    {
        Ready,
        Fire,
        Fired,
    }

    /// <summary>
    /// Runs in the editor whenever inspector values change, so the cached rotation and scale follow
    /// the transform.
    /// </summary>
    private void OnValidate()
    {
        SetDefaults();
    }

    private void Start()
    {
        // Every node starts at this object's position with scale nodeScale * localScale. For
        // example, nodeScale 2 with localScale (1,1,1) gives (2,2,2).
        Matrix4x4 matrix = Matrix4x4.TRS(transform.position, Quaternion.identity, nodeScale * transform.localScale);
        nodeMatrices = new List<Matrix4x4>();

        //Create the nodes and store their matrices to be used later
        for (int i = 0; i < NodeCount; i++)
        {
            nodeMatrices.Add(matrix);
        }

        SetDefaults();
    }

    private void SetDefaults()
    {
        defaultRotation = transform.rotation;
        defaultScale = transform.localScale;
    }

    private void Update()
    {
        if ((Input.GetKey(KeyCode.Mouse0)))
        {
            DrawPath();
        }
        else if (Input.GetKeyUp(KeyCode.Mouse0) && firingMode == FiringMode.Ready)
        {
            // Releasing the button fires along the path drawn while it was held.
            firingMode = FiringMode.Fire;
        }

        // Graphics.DrawMesh draws for one frame only, so nodes are submitted every frame. This
        // keeps them visible at their last matrices after the button is released.
        for (int i = 0, count = nodeMatrices.Count; i < count; i++)
        {
            Graphics.DrawMesh(NodeMesh, nodeMatrices[i], NodeMaterial, 0);
        }
    }

    private void FixedUpdate()
    {

        // Fire spawns one projectile per physics step until about one second of step time has
        // built up. Fired then waits 0.3 s before returning to Ready.
        if (firingMode == FiringMode.Fire)
        {
            Rigidbody projectile = Instantiate(ProjectilePrefab, transform.position, transform.rotation);

            projectile.transform.localScale = Vector3.one;
            // Normalizing makes the force magnitude equal Speed however far the last node lies.
            currentDirection.Normalize();

            projectile.AddForce(currentDirection * Speed);
            timeElapsed += Time.deltaTime;
            if (timeElapsed >= 1)
            {
                firingMode = FiringMode.Fired;
                timeElapsed = 0;
            }
        }
        else if (firingMode == FiringMode.Fired)
        {
            timeElapsed += Time.deltaTime;
            if (timeElapsed >= 0.3f)
            {
                firingMode = FiringMode.Ready;
                timeElapsed = 0;
            }
        }
    }

    private void DrawPath()
    {
        //Loop through all the node matrices, and set their positions for the arc shape.
        distance = 0;
        for (float i = 0; i < NodeCount; i++)
        {
            distance += (Mathf.Lerp(MinDistance, MaxDistance, (i / NodeCount)));
            x += (Mathf.Lerp(0f, 0f, (i / NodeCount)));
            y = (Width) * curve.Evaluate(i / NodeCount);
            SetMatrixPositions(i, y);
        }
        // Column 3 of a TRS matrix is its translation, so the direction is from here to the last
        // node.
        currentDirection = (Vector3)nodeMatrices[nodeMatrices.Count - 1].GetColumn(3) - transform.position;
    }

    private void SetMatrixPositions(float index, float y)
    {
        Quaternion rotation = defaultRotation;

        //Create a new Matrix
        Matrix4x4 mat = Matrix4x4.TRS(transform.position + rotation * new Vector3(0, y, distance), rotation, nodeScale * transform.localScale);

        //Store the matrix
        nodeMatrices[(int)index] = mat;
    }
}
