/*
 * Builds a white 108 by 432 texture once in the static constructor and provides line and curve
 * helpers. DrawLine walks its points pair by pair and hands each segment to DrawCurve, which works
 * out an angle from the endpoints' cross product.
 */
namespace App.Dynamic
{
    using System.Collections.Generic;
    using UnityEngine;

    internal static class GuiDraw
    {
        static readonly Texture2D Texture;
        static readonly Rect TextureRect;

        static GuiDraw()
        {
            Texture = new Texture2D(108, 432);

            // 46656 is 108 times 432, one colour per texel; SetPixels needs the array length to
            // match the texture size.
            var colors = new Color[46656];
            for (var index = 0; index < colors.Length; index++)
            {
                colors[index] = Color.white;
            }

            Texture.SetPixels(colors);
            // Apply uploads the SetPixels changes; without it the white pixels are not used when
            // the texture is drawn.
            Texture.Apply();
            TextureRect = new Rect(0, 0, Texture.width, Texture.height);
        }

        public static void DrawLine(Vector2 ab, Vector2 bc, Color color, float width)
        {
            var lines = new List<Vector2>() { ab, bc };

            // segments
            while (lines.Count >= 2)
            {
                // With the two given points the loop runs once: it takes the pair (ab, bc) and
                // removes the first point, which leaves a single point and ends the loop.
                Vector2 a = lines[0], b = lines[1];
                lines.RemoveAt(0);
                // Both tangent vectors are zero, and aStart is 54, half the texture width.
                DrawCurve(a, Vector2.zero, b, Vector2.zero, color, width, 108 / 2);
            }
        }

        public static void DrawCurve(
            Vector2 a,
            Vector2 ar,
            Vector2 b,
            Vector2 br,
            Color color,
            float width,
            int aStart)
        {
            // The z of the cross product is positive when b lies counterclockwise from a.
            // Vector2.Angle only returns 0 to 180, so a clockwise pair is mapped onto 180 to 360:
            // for a = right and b = down, z = -1 and theta = 360 - 90 = 270.
            var z = Vector3.Cross(new Vector3(a.x, a.y, 0f), new Vector3(b.x, b.y, 0f)).z;
            float theta;
            if (z >= 0f)
            {
                theta = Vector2.Angle(a, b);
            }
            else
            {
                theta = 360f - Vector2.Angle(a, b);
            }
        }

        static Vector2 GetAdjectiveVector(Vector2 a, Vector2 b, Vector2 ar, Vector2 br, float aStart)
        {
            var vector = (b - a).normalized;
            // theta is the unsigned angle from the x axis to b - a. Because cos(90 + theta) =
            // -sin(theta) and cos(90 - theta) = sin(theta), xR works out to sin(theta)(br.y -
            // br.x) and yR to sin(theta)(br.x - br.y).
            var theta = Vector2.Angle(Vector2.right, vector);
            var alphaR = 90f + theta;
            var betaR = (180f - 90f) - theta;
            var cosVectorAlphaR = Mathf.Cos((alphaR * Mathf.PI) / 180f);
            var cosVectorBetaR = Mathf.Cos((betaR * Mathf.PI) / 180f);
            var xR = (cosVectorAlphaR * br.x) + (cosVectorBetaR * br.y);
            var yR = (cosVectorBetaR * br.x) + (cosVectorAlphaR * br.y);

            var test = new Vector3(3, 1, 3).normalized;
            var alpha = 90f + theta;
            var beta = (180f - 90f) - theta;
            // For example, aStart 54 with a zero ar gives delta = 108 + 108 = 216.
            var delta = ((aStart - ar.x) * 2) + ((aStart - ar.y) * 2);
            var cosVectorAlpha = Mathf.Cos((alpha * Mathf.PI) / 180f);
            var cosVectorBeta = Mathf.Cos((beta * Mathf.PI) / 180f);
            var x = (cosVectorAlpha * test.y) + (cosVectorBeta * test.z);
            var y = (cosVectorBeta * test.y) + (cosVectorAlpha * test.z);

            return new Vector2(xR + (x * delta), yR + (y * delta));
        }
    }
}
