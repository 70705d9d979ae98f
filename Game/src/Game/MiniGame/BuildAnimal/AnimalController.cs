using UnityEngine;

namespace Game.MiniGame.BuildAnimal;

/// <summary>
/// A part on a ring. While its ring turns it spins about the world up axis at ScrollSpeed degrees
/// a second; stopping snaps it to the nearest of its ring's evenly spaced slots.
/// </summary>
public class AnimalController : MonoBehaviour
{
    public float ScrollSpeed;

    public bool IsScrolling { get; set; }

    private void Update()
    {
        if (IsScrolling)
        {
            transform.Rotate(0f, ScrollSpeed * Time.deltaTime, 0f, Space.World);
        }
    }

    public void Stop()
    {
        IsScrolling = false;
        // For example, 4 parts give slots 90 degrees apart, so 100 degrees snaps to 90 and 350 to 0.
        var slot = 360f / transform.parent.childCount;
        var euler = transform.eulerAngles;
        transform.eulerAngles = new Vector3(euler.x, Mathf.Repeat(Mathf.Round(euler.y / slot) * slot, 360f), euler.z);
    }
}
