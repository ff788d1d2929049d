using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class ReadCacheTexture2D
{
    static Dictionary<string, Texture2D> cache = new Dictionary<string, Texture2D>();

    // A missing file is cached as null too, so each name is read at most once.
    public static void GetTexture2D(string name, out Texture2D tex)
    {
        if (!cache.TryGetValue(name, out tex))
        {
            string path = Application.streamingAssetsPath + "/" + name;
            if (File.Exists(path))
            {
                tex = new Texture2D(2, 2);
                tex.LoadImage(File.ReadAllBytes(path));
            }
            cache[name] = tex;
        }
    }
}
