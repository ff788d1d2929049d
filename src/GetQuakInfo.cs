/*
 * Fills and opens the quake info window from a Quake config. Show loads "icon_<id>.png" through
 * ReadCacheTexture2D, wraps the whole texture in a sprite pivoted at its centre at 100 pixels per
 * unit, and sets the name and description. Awake stores the instance and WindowManager, so it must
 * run before Show.
 */
using UnityEngine;
using UnityEngine.UI;
using QuakeConfig;

public class GetQuakInfo : MonoBehaviour
{
    public Image Icon;
    public Text Name;
    public Text QuakDic;

    static GetQuakInfo self;
    static WindowManager wm;

    void Awake()
    {
        self = this;
        wm = GetComponent<WindowManager>();
    }

    public static void Show(Quake q)
    {
        Texture2D icon_tex = null;
        ReadCacheTexture2D.GetTexture2D("icon_" + q.id + ".png", out icon_tex);
        self.Icon.sprite = Sprite.Create(icon_tex, new Rect(0, 0, icon_tex.width, icon_tex.height), new Vector2(0.5f, 0.5f), 100);
        self.Name.text = q.name;
        self.QuakDic.text = q.description;
        wm.SwitchToShow();
    }
}
