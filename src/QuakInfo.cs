/*
 * Fills a shared popup with one quake entry's icon, name, level and per-skill values, then shows
 * it through the attached WindowManager. Show is static and writes through the instance stored in
 * Start, so that instance must have started first. Level 0 is the unowned view: the icon is
 * greyed, "Lv 1" is shown and no skill values are listed.
 */
using System;
using UnityEngine;
using MainScene;
using UnityEngine.UI;
using GProtocol;
using PartnerConfig;
using QuakeConfig;


public class QuakInfo : MonoBehaviour
{
    public Image Icon;
    public Text Name;
    public Text Level;
    public Text LevelDic;
    public Text NextLevelDic;
    public Text QuakDic;

    static QuakInfo self;
    WindowManager wm;

    void Start()
    {
        wm = GetComponent<WindowManager>();
        self = this;
    }

    public static void Show(Quake qc, int level)
    {
        Texture2D icon_tex = null;
        ReadCacheTexture2D.GetTexture2D("icon_" + qc.id + ".png", out icon_tex);
        if (level == 0)
        {
            if (icon_tex != null)
            {
                Sprite icon_sp = Sprite.Create(TexColored.Texture2DToGray(icon_tex), new Rect(0, 0, icon_tex.width, icon_tex.height), new Vector2(0.5f, 0.5f), 100);
                self.Icon.sprite = icon_sp;
            }

            self.Level.text = "Lv 1";
        }
        else
        {
            if (icon_tex != null)
            {
                Sprite icon_sp = Sprite.Create(icon_tex, new Rect(0, 0, icon_tex.width, icon_tex.height), new Vector2(0.5f, 0.5f), 100);
                self.Icon.sprite = icon_sp;
            }

            self.Level.text = "Lv " + level;
        }

        self.Name.text = qc.name;
        self.QuakDic.text = qc.description;

        string cur_level = string.Empty;
        string next_level = string.Empty;
        // Each skill's first prop gives value + upvalue × level; the current text uses level - 1
        // and the next-level text uses level. Example: value 5, upvalue 2 and level 3 give 9 now
        // and 11 next. The result replaces {n} in the skill name, and the entries are joined with
        // commas.
        foreach (QuakeConfig.Skill s in qc.skill)
        {
            if (level > 0 && level - 1 < qc.max_level)
            {
                float item = s.prop[0].value + s.prop[0].upvalue * level;
                next_level += s.name.Replace("{n}", item.ToString()) + ",";
            }
            if (level > 0 && level - 1 <= qc.max_level)
            {
                float item = s.prop[0].value + s.prop[0].upvalue * (level - 1);
                cur_level += s.name.Replace("{n}", item.ToString()) + ",";
            }

        }
        // Drops the trailing comma left by the loop.
        if (cur_level.Length > 0)
        {
            cur_level = cur_level.Substring(0, cur_level.Length - 1);
        }
        self.LevelDic.text = cur_level;
        if (next_level.Length > 0)
        {
            next_level = next_level.Substring(0, next_level.Length - 1);
        }
        // Once level - 1 reaches max_level, the next-level text becomes the max-level message.
        if (level - 1 >= qc.max_level) {
            if (LanguageSwitching.language == LanguageSwitching.Language.en_us)
                next_level = "Max Level";
            if (LanguageSwitching.language == LanguageSwitching.Language.zh_cn)
                next_level = "已升到最大等级";
        }
        // An empty next-level text, as at level 0, clears the label instead of printing a bare
        // header.
        if(next_level!= string.Empty){
            if (LanguageSwitching.language == LanguageSwitching.Language.en_us)
                self.NextLevelDic.text = "Next Level:\n  " + next_level;
            if (LanguageSwitching.language == LanguageSwitching.Language.zh_cn)
                self.NextLevelDic.text = "下一级:\n  " + next_level;
        }
        else
            self.NextLevelDic.text = string.Empty;

        self.wm.SwitchToShow();
    }
}
