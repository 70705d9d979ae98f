using UnityEngine;

namespace Lanlatia.Pooling
{
    public static class ObjectPoolRoot
    {
        /// <summary>
        /// A new instance of the prefab under the holder, turned to the given local rotation, at the holder's origin when
        /// resetPosition is set, and active or not; returns its component of type T.
        /// </summary>
        public static T InstantiateInHolder<T>(Transform prefab, Transform holder, bool resetPosition, Quaternion localRotation, bool active) where T : Component
        {
            Transform instance = Object.Instantiate(prefab, holder);
            if (resetPosition) instance.localPosition = Vector3.zero;
            instance.localRotation = localRotation;
            instance.gameObject.SetActive(active);
            return instance.GetComponent<T>();
        }
    }
}
