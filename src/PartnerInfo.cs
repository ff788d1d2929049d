/*
 * Fills the partner detail window from the partner's config and player data through the static
 * Show, using the last-awoken instance, then opens the window.
 */
using UnityEngine;
using UnityEngine.UI;
using MainScene;

/// <summary>
/// Partner details; pr is null before the partner is recruited.
/// </summary>
public class PartnerInfo : MonoBehaviour
{
    public Image Icon;
    public Text Name;
    public Text Level;
    public Text DPS;
    public Text Skills;

    /// <summary>
    /// Set in Awake, so Show works only after a PartnerInfo has awoken.
    /// </summary>
    static PartnerInfo self;
    static WindowManager wm;

    void Awake()
    {
        self = this;
        wm = GetComponent<WindowManager>();
    }

    public static void Show(IPartners pr, PartnerConfig.PartnerConfig pc)
    {
        Texture2D icon_tex = null;
        // The icon is looked up in the texture cache by its file name.
        ReadCacheTexture2D.GetTexture2D("icon_" + pc.id + ".png", out icon_tex);
        // The sprite covers the whole texture, centred pivot, 100 pixels per unit.
        self.Icon.sprite = Sprite.Create(icon_tex, new Rect(0, 0, icon_tex.width, icon_tex.height), new Vector2(0.5f, 0.5f), 100);
        self.Name.text = pc.name;
        self.Level.text = "Lv " + (pr == null ? 0 : pr.level);
        // Before recruiting, the config's starting DPS is shown.
        self.DPS.text = InfoMediator.Num(pr == null ? pc.startDPS : pr.damage);

        // 技能: 开启等级, 已开启的打勾
        string s = string.Empty;
        foreach (PartnerConfig.PartnerSkill sk in pc.skills)
        {
            s += "Lv " + sk.openLevel + " " + sk.key + " " + sk.value;
            // The tick marks skills whose id the partner has opened; every line ends with a
            // newline.
            if (pr != null && pr.openSkillId.ContainsKey(sk.id))
                s += " √";
            s += "\n";
        }
        self.Skills.text = s;
        wm.SwitchToShow();
    }
}
