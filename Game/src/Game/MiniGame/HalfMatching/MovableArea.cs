using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.MiniGame.HalfMatching
{
    public class MovableArea : MonoBehaviour
    {
        public Vector3 moveArea;
        /// <summary>
        /// Where halves let go away from the merge place go back to.
        /// </summary>
        public Transform[] spawnPoints;
        /// <summary>
        /// Halves that went back and lie on the area again.
        /// </summary>
        public List<HalfObject> movableObjects = new List<HalfObject>();
        public bool allClear;
        
        /// <summary>
        /// Oluşturduğumuz alanı scene ekranında görebilmek için
        /// </summary>
        private void OnDrawGizmos()
        {
            var size = transform.localScale + moveArea;
            Gizmos.color = Color.blue;
            Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, size);
            Gizmos.DrawWireCube(Vector3.zero, new Vector3(1,1,1));                       
        }
        
        /// <summary>
        /// Takes the halves put on the merge place off the area.
        /// </summary>
        public IEnumerator ClearMovableArea()
        {
            movableObjects.RemoveAll(halfObject => halfObject.IsPlaced);
            yield break;
        }

        /// <summary>
        /// Alanımızın boyutunu ölçüyoruz
        /// </summary>
        public Bounds MoveAreaBounds()
        {
            // moveArea is added to the scale: scale (2, 1, 2) plus (8, 0, 8) gives a 10 × 1 × 10
            // box. Bounds is axis-aligned, so the rotation drawn by the gizmo isn't applied here.
            var size = transform.localScale + moveArea;
            return new Bounds(transform.position, size);
        }
    }
}
