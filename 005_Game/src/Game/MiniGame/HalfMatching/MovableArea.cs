using UnityEngine;

namespace Game.MiniGame.HalfMatching
{
    public class MovableArea : MonoBehaviour
    {
        public Vector3 moveArea;
        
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
