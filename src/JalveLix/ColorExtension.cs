/*
 * Scales a colour's RGB channels to lighten or darken it.
 */
using UnityEngine;


namespace JalveLix
{
    public static class ColorExtension
    {
        public static Color Luminance(this Color color, float lum)
        {
            // Each channel becomes c × (1 + lum), clamped to 0–1: 0.5 with lum 0.2 gives 0.6, and
            // lum −1 gives black; alpha is set to 1.
            return new Color(Mathf.Clamp01(color.r + color.r * lum),
                Mathf.Clamp01(color.g + color.g * lum),
                Mathf.Clamp01(color.b + color.b * lum));
        }
    }
}
