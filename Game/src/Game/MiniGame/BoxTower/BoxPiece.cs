/*
 * A sliding box for the tower game. Init sets its mesh, size, speed, label and a random direction.
 * Update then moves it along world x until it reaches the border on that side, where it stops. Put
 * ends the slide and hands the piece to physics.
 */
using System;
using UnityEngine;
using Color = UnityEngine.Color;
using Random = UnityEngine.Random;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Game.MiniGame.BoxTower;

public class BoxPiece : MonoBehaviour
{
    private enum Direction
    {
        Left,
        Right,
    }

    public MeshFilter meshFilter;
    public Rigidbody thisRigidbody;
    public TMPro.TextMeshPro numberText;

    private Vector2 _border;
    private Direction _direction;
    private bool _isMoving;
    private float _speed;
    private float _destroyDelay;

    /// <summary>
    /// Seconds until the piece is destroyed, counted from when it is set.
    /// </summary>
    public float destroyDelay
    {
        get => _destroyDelay;
        set
        {
            _destroyDelay = value;
            Destroy(gameObject, value);
        }
    }

    /// <summary>
    /// border.x is the left limit and border.y the right one; a piece moves toward only one of
    /// them.
    /// </summary>
    public void Init(Mesh mesh, Vector2 border, float height, float scale, float boxSpeed, int number)
    {
        _border = border;
        _speed = boxSpeed;
        meshFilter.mesh = mesh;
        var depth = mesh.bounds.size.z;

        // Scale is uniform first, then z is multiplied by the mesh depth: scale 2 and depth 0.5
        // give a local scale of (2, 2, 1).
        transform.localScale = Vector3.one * scale;
        var localBoxSize = transform.localScale;
        localBoxSize.z *= depth;
        transform.localScale = localBoxSize;
        // Random.value above 0.5 picks right, so each direction comes up about half the time.
        _direction = Random.value > 0.5f ? Direction.Right : Direction.Left;
        _isMoving = true;

        numberText.text = number.ToString();
    }

    public void SetMesh(Mesh mesh)
    {
        meshFilter.mesh = mesh;
    }

    /// <summary>
    /// A copy of this piece in its place, to be the part cut off.
    /// </summary>
    public BoxPiece SubdividePiece()
    {
        return Instantiate(this, transform.parent);
    }

    public void SetNumber(int number)
    {
        numberText.text = number.ToString();
    }

    private void Update()
    {
        Move();
    }

    private void Move()
    {
        if (!_isMoving)
        {
            return;
        }

        var posX = transform.position.x;
        var movePos = _direction switch
        {
            Direction.Left => transform.position + new Vector3(-_speed * Time.deltaTime, 0, 0),
            Direction.Right => transform.position + new Vector3(_speed * Time.deltaTime, 0, 0),
            _ => transform.position
        };

        var newPosX = movePos.x;
        var borderX = _direction switch
        {
            Direction.Left => _border.x,
            Direction.Right => _border.y,
            _ => movePos.x
        };

        var isBorderSolved = _direction switch
        {
            Direction.Left => newPosX <= borderX,
            Direction.Right => newPosX >= borderX,
            _ => false,
        };

        // An overshoot is clamped. With border (-3, 3), moving right from x 2.9 with a step of 0.2
        // gives 3.1, which is set to 3, and the piece stops for good.
        movePos.x = isBorderSolved ? borderX : movePos.x;

        if (isBorderSolved)
        {
            _isMoving = false;
        }

        transform.position = movePos;
    }

    public void Put()
    {
        _isMoving = false;
        // The impulse points a little down and along +z; with gravity on, the rigidbody now moves
        // under physics alone.
        thisRigidbody.AddForce(0, -0.8f, 1, ForceMode.Impulse);
        thisRigidbody.useGravity = true;
    }
}
