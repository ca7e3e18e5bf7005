using UnityEngine;

/// <summary>
/// Resizes a texture in place. Each new pixel is interpolated bilinearly from the four source
/// pixels around it, with the corner pixels of the old and new sizes lined up.
/// </summary>
public class TextureScale
{
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        Color[] source = tex.GetPixels();
        int width = tex.width;
        int height = tex.height;
        float ratioX = newWidth > 1 ? (width - 1f) / (newWidth - 1) : 0f;
        float ratioY = newHeight > 1 ? (height - 1f) / (newHeight - 1) : 0f;
        Color[] result = new Color[newWidth * newHeight];

        for (int y = 0; y < newHeight; y++)
        {
            float fy = y * ratioY;
            int y0 = Mathf.FloorToInt(fy);
            int y1 = System.Math.Min(y0 + 1, height - 1);
            for (int x = 0; x < newWidth; x++)
            {
                float fx = x * ratioX;
                int x0 = Mathf.FloorToInt(fx);
                int x1 = System.Math.Min(x0 + 1, width - 1);
                Color bottom = Lerp(source[y0 * width + x0], source[y0 * width + x1], fx - x0);
                Color top = Lerp(source[y1 * width + x0], source[y1 * width + x1], fx - x0);
                result[y * newWidth + x] = Lerp(bottom, top, fy - y0);
            }
        }

        tex.Resize(newWidth, newHeight);
        tex.SetPixels(result);
        tex.Apply();
    }

    static Color Lerp(Color a, Color b, float t)
    {
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
}
