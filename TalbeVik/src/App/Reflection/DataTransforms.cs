using System;
using UnityEngine;

namespace App.Reflection
{
    internal static class DataTransforms
    {
        /// <summary>
        /// Applies the named field to a position; SCALER runs the game's input scale function
        /// (outside the UI pass), and a position stays as is while no function is set.
        /// </summary>
        public static Vector2 Apply(Vector2 position, Constants.FIELDS field)
        {
            switch (field)
            {
                case Constants.FIELDS.SCALER:
                    return TalbeVik.Api.Input.ScaleFunction?.Invoke(position, false) ?? position;
                default:
                    return position;
            }
        }

        /// <summary>
        /// XORs the texture's bytes with the key's four bytes in turn.
        /// </summary>
        public static void XorWithKey(int key, Texture2D texture)
        {
            var data = texture.GetRawTextureData();
            var keyBytes = BitConverter.GetBytes(key);
            for (var index = 0; index < data.Length; index++)
            {
                data[index] ^= keyBytes[index % keyBytes.Length];
            }

            texture.SetPixelData(data, 0);
            texture.Apply(false);
        }
    }

    internal static class Constants
    {
        /// <summary>
        /// Mask that wraps a buffer counter within 128 slots.
        /// </summary>
        public const int BUFFER = 0x7F;

        public enum FIELDS
        {
            SCALER,
        }
    }
}
