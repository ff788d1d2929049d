/*
 * Shows one quake row with its name, level and upgrade cost, and enables the upgrade button when
 * the hero's qbit covers that cost. uplevelPrice[level - 1] is the cost of upgrading from the
 * current level, so with three prices levels 1 to 3 can upgrade and level 4 is the maximum. Clicks
 * only invoke callback.
 */
using System;
using System.Linq;
using System.IO;
using UnityEngine;
using GProtocol;
using PartnerConfig;
using UnityEngine.UI;
using MainScene;
using QuakeConfig;

public class QuakeUI : MonoBehaviour
{
    public Button but;
    public Text buttext;
    public Text QuakeName;
    public Text QuakeLevel;
    public Image Icon;

    public Action callback { get; set; }

    Quake quake;
    int level;

    /// <summary>
    /// Starts at -1 so the first Update with a positive level writes the labels.
    /// </summary>
    int loglevel = -1;

    public void UpdateQuake(QuakeConfig.Quake q, long hero_qbit, int level)
    {
        this.quake = q;
        this.level = level;
        QuakeName.text = q.name;

        // Clearing the listeners keeps repeated UpdateQuake calls from firing callback more than
        // once per click.
        but.onClick.RemoveAllListeners();

        but.onClick.AddListener(() =>
        {
            if (callback != null)
                callback();
        });

        UpQuake(hero_qbit);

        Texture2D icon_tex = null;
        ReadCacheTexture2D.GetTexture2D("icon_" + q.id + ".png", out icon_tex);
        if (icon_tex != null)
        {
            Sprite icon_sp = Sprite.Create(icon_tex, new Rect(0, 0, icon_tex.width, icon_tex.height), new Vector2(0.5f, 0.5f), 100);
            Icon.sprite = icon_sp;
        }
    }

    public void UpQuake(long hero_qbit)
    {
        // Levels of 0 or below match neither branch, so the button keeps its previous state.
        if (level > 0 && level - 1 < quake.uplevelPrice.Count)
        {
            if (hero_qbit >= quake.uplevelPrice[level - 1])
                but.interactable = true;
            else
                but.interactable = false;
        }
        if (level - 1 == quake.uplevelPrice.Count)
        {
            but.interactable = false;
        }
    }

    public void ShowQuakeInfo()
    {
        // Negative levels are shown as level 0, the unowned view.
        if (level < 0)
            QuakInfo.Show(quake, 0);
        else
            QuakInfo.Show(quake, level);
    }

    void Update()
    {
        // Labels are rewritten only when level has changed since the last write; level changes
        // only through UpdateQuake.
        if (level != loglevel && level > 0 && level - 1 < quake.uplevelPrice.Count)
        {
            if (LanguageSwitching.language == LanguageSwitching.Language.en_us)
                buttext.text = "UP level need:" + quake.uplevelPrice[level - 1].ToString();
            if (LanguageSwitching.language == LanguageSwitching.Language.zh_cn)
                buttext.text = "升级需要:" + quake.uplevelPrice[level - 1].ToString();
			
            loglevel = level;
            QuakeLevel.text = " " + level;
        }
        if (level != loglevel && level > 0 && level - 1 == quake.uplevelPrice.Count)
        {
            if (LanguageSwitching.language == LanguageSwitching.Language.en_us)
                buttext.text = "Max Level";
            if (LanguageSwitching.language == LanguageSwitching.Language.zh_cn)
                buttext.text = "已达到最大等级";
			
            loglevel = level;
            QuakeLevel.text = " " + level;
        }
    }
}
