using UnityEngine;

public static class TexColored
{
    //灰度图,透明度不变
    public static Texture2D Texture2DToGray(Texture2D tex)
    {
        Color[] pixels = tex.GetPixels();
        for (int i = 0; i < pixels.Length; i++)
        {
            float g = pixels[i].r * 0.299f + pixels[i].g * 0.587f + pixels[i].b * 0.114f;
            pixels[i] = new Color(g, g, g, pixels[i].a);
        }
        Texture2D gray = new Texture2D(tex.width, tex.height);
        gray.SetPixels(pixels);
        gray.Apply();
        return gray;
    }
}
