/*
 * Throw releases a tape into physics, making its rigidbody non-kinematic and subject to gravity.
 * The object then destroys itself about five seconds later.
 */
using System.Collections;
using Dreamteck.Splines;
using UnityEngine;

namespace Game.MiniGame
{
  public class TapeThrower : MonoBehaviour
  {
    public Rigidbody Rigidbody;
    
    public void Throw(float multiplier = 1) => StartCoroutine(ThrowRoutine(multiplier, 1.5f));

    private IEnumerator ThrowRoutine(float multiplier, float destroyTime)
    {
       Rigidbody.isKinematic = false;

       Rigidbody.useGravity = true;

       yield return null;

       yield return new WaitForSeconds(5f);

       Debug.Log("Destroyed Tape!");

       Destroy(gameObject);
    }
  }
}
