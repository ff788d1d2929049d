/*
 * Drives one partner row in the main scene, which has three views: a hire view before the partner
 * is owned, a level-up view while it is alive, and a revive view while it is dead. UpdatePartners
 * or ShowBuy supplies the partner model and config. UpHeroCopper and UpHeroIngot cache the
 * player's money. A half-second coroutine started in Start reads all of these to redraw labels,
 * icons and whether the main button is enabled. Clicks change no game state here; they only report
 * the partner id and a count through callback. A second click within one second of the first
 * reveals the x10 and x100 level-up buttons, which hide again three seconds after the last click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PartnerConfig;
using System;
using UnityEngine.UI;
using MainScene;

namespace MainScene
{
    public class PartnerUI : MonoBehaviour {
        public Button BuyAndUplevel;
        public Text ButtonPriceText;
        public Text DPS;
        public Text NextDPS;
        public Text Name;
        public Text Level;
        public Text ResetLevel;
        public Image Icon;
        public GameObject miniSkillList;
        /// <summary>
        /// Extra level-up buttons for 10 and 100 levels; Start wires their up_call_back, and each
        /// is shown or hidden by comparing its batch cost with logcopper.
        /// </summary>
        public MultUpdate mult_up_10;
        public MultUpdate mult_up_100;

        public Image ButtomImage;
        public Sprite DefaultStatus;
        public Sprite RevivalStatus;

        public Image MoneyIcon;
        public Sprite MoneyIcon_copper;
        public Sprite MoneyIcon_ingot;

        /// <summary>
        /// Receives the partner config id and a count: 1 from the main button (hire, level-up or
        /// revive), 10 or 100 from the multi-level buttons.
        /// </summary>
        public Action<String,int> callback { get; set; }

        /// <summary>
        /// Null until UpdatePartners runs; while it is null the coroutine draws the hire view from
        /// _pc alone.
        /// </summary>
        IPartners _pr = null;
        PartnerConfig.PartnerConfig _pc = null;

        /// <summary>
        /// Level last drawn; the death branch sets it to 0, so the first tick after revival redraws
        /// everything.
        /// </summary>
        int loglevel = 0;
        /// <summary>
        /// Player copper and ingots as last pushed in; button states follow them only on the next
        /// tick or click.
        /// </summary>
        double logcopper = 0;
        long logingot = 0;

        List<Image> skillList;
        Dictionary<Image, Text> skillopenList;

        /// <summary>
        /// Transparent colour, used to hide skill slots while keeping them in the layout.
        /// </summary>
        static Color hide_color = new Color(0, 0, 0, 0);
        static Color show_color = new Color(1, 1, 1, 1);
        static Color death_color = new Color(1, 0.6f, 0.6f, 0.6f);

        /// <summary>
        /// True for one second after a click that did not show the multi-level buttons; a click
        /// inside that window shows them.
        /// </summary>
        private bool show_multiUp = false;
        /// <summary>
        /// Handle to the pending auto-hide, so each new click can restart the three-second timer.
        /// </summary>
        private Coroutine hide_mult_up;

        void Awake()
        {
            skillList = new List<Image>();
            skillopenList = new Dictionary<Image, Text>();

            // Every Image under miniSkillList becomes a skill slot in hierarchy order, so slot i
            // stands for _pc.skills[i]; Unity's GetComponentsInChildren also returns an Image on
            // miniSkillList itself. Slots start hidden, and any child Text is cleared and kept as
            // that slot's unlock label.
            foreach (Image item in miniSkillList.GetComponentsInChildren<Image>())
            {
                item.color = hide_color;
                skillList.Add(item);
                Text temp = item.GetComponentInChildren<Text>();
                if (temp != null)
                {
                    skillopenList[item] = temp;
                    temp.text = string.Empty;
                }
            }

            ResetLevel.text = string.Empty;
        }

        void Start()
        {
            // Replaces any inspector value of ButtonPriceText with the Text found under the main
            // button.
            ButtonPriceText = BuyAndUplevel.GetComponentInChildren<Text>();
            BuyAndUplevel.onClick.AddListener(Click);

            loglevel = 0;
            logcopper = 0;

            // Each multi-level button reports its count, then prices the next batch against cached
            // copper to decide whether to stay visible, and restarts the auto-hide timer.
            // logcopper still holds the amount before the purchase unless UpHeroCopper was called
            // in between.
            mult_up_10.up_call_back = () =>
            {
                if (callback != null) callback(_pc.id, 10);

                double up = _pr.multiUpMoney(10);
                if (up > logcopper) mult_up_10.Hide();
                else
                {
                    UpdateMultPrice(mult_up_10, up);
                    mult_up_10.Show();
                }

                runHideUp();
            };
            mult_up_100.up_call_back = () =>
            {
                if (callback != null) callback(_pc.id, 100);

                double up = _pr.multiUpMoney(100);
                if (up > logcopper) mult_up_100.Hide();
                else
                {
                    UpdateMultPrice(mult_up_100, up);
                    mult_up_100.Show();
                }

                runHideUp();
            };

            // The refresh loop runs until the GameObject is deactivated or this component is
            // destroyed.
            StartCoroutine(UpdatePartnerUIInfo());
        }

        IEnumerator UpdatePartnerUIInfo()
        {
            for (; ; )
            {
                // Waits before drawing, so the first redraw comes half a second after Start.
                yield return new WaitForSeconds(0.5f);
                // The revive background is reset on every tick and set again only in the death
                // branch, so it clears as soon as the partner is no longer dead.
                if (ButtomImage.sprite != DefaultStatus) ButtomImage.sprite = DefaultStatus;

                // Hire view: shows the config's starting damage, starting price and level 1, and
                // enables the button when cached copper covers startPrice.
                if (_pr == null)
                {

                    if (_pc != null)
                    {
                        string damage_str;
                        // Values above ConstantValues.SWITCHING_NUMBER_DISPLAY use
                        // ConstantValues.SCIENTIFIC_NOTATION; smaller ones are rounded to whole
                        // numbers.
                        if (_pc.startDPS > ConstantValues.SWITCHING_NUMBER_DISPLAY)
                        {
                            damage_str = string.Empty + _pc.startDPS.ToString(ConstantValues.SCIENTIFIC_NOTATION);
                        }
                        else damage_str = string.Empty + Math.Round(_pc.startDPS);

                        if (_pc.startPrice > ConstantValues.SWITCHING_NUMBER_DISPLAY)
                        {
                            ButtonPriceText.text = _pc.startPrice.ToString(ConstantValues.SCIENTIFIC_NOTATION);
                            if (LanguageSwitching.language == LanguageSwitching.Language.en_us)
                                NextDPS.text = "Recruit +" + damage_str + " ATK";
                            if (LanguageSwitching.language == LanguageSwitching.Language.zh_cn)
                                NextDPS.text = "招募 +" + damage_str + " 伤害";
                        }
                        else
                        {
                            ButtonPriceText.text = _pc.startPrice.ToString();
                            if (LanguageSwitching.language == LanguageSwitching.Language.en_us)
                                NextDPS.text = "Recruit +" + damage_str + " ATK";
                            if (LanguageSwitching.language == LanguageSwitching.Language.zh_cn)
                                NextDPS.text = "招募 +" + damage_str + " 伤害";
                        }

                        Level.text = string.Empty + 1;
                        ResetLevel.text = string.Empty;
                        DPS.text = damage_str;
                    }

                    if (logcopper >= _pc.startPrice)
                    {
                        BuyAndUplevel.interactable = true;
                    }
                    else BuyAndUplevel.interactable = false;
                }
                else
                {
                    // Alive: whether the button is enabled follows copper on every tick.
                    if (_pr.isDeath == false)
                    {
                        if (logcopper >= _pr.upmoney)
                        {
                            BuyAndUplevel.interactable = true;
                        }
                        else
                            BuyAndUplevel.interactable = false;

                        // Prices, damage texts, icons and skill slots are rebuilt only when the
                        // model's level differs from loglevel.
                        if (loglevel != _pr.level)
                        {
                            if (_pr.upmoney > ConstantValues.SWITCHING_NUMBER_DISPLAY)
                            {
                                ButtonPriceText.text = _pr.upmoney.ToString(ConstantValues.SCIENTIFIC_NOTATION);
                            }
                            else
                            {
                                ButtonPriceText.text = Math.Round(_pr.upmoney).ToString();
                            }


                            Icon.color = show_color;
                            MoneyIcon.sprite = MoneyIcon_copper;

                            // Displayed damage is the model's damage times two GlobalProperty
                            // buffs, one general and one looked up by this partner's id.
                            // Next-level damage gets the same factors, so their difference is the
                            // shown gain.
                            double partner_dps = _pr.damage;
                            partner_dps *= GlobalProperty.GetBuff(GeneralProperty.prop_17601);
                            partner_dps *= GlobalProperty.GetBuff(_pr.id, GeneralProperty.prop_17303);

                            double partner_next_dps = _pr.next_damage;
                            partner_next_dps *= GlobalProperty.GetBuff(GeneralProperty.prop_17601);
                            partner_next_dps *= GlobalProperty.GetBuff(_pr.id, GeneralProperty.prop_17303);
                            
                            if (partner_dps > ConstantValues.SWITCHING_NUMBER_DISPLAY)
                            {
                                if (LanguageSwitching.language == LanguageSwitching.Language.en_us) {
                                    DPS.text = partner_dps.ToString(ConstantValues.SCIENTIFIC_NOTATION);
                                    NextDPS.text = "Next Level +" + (partner_next_dps - partner_dps).ToString(ConstantValues.SCIENTIFIC_NOTATION) + "ATK";
                                }
                                if (LanguageSwitching.language == LanguageSwitching.Language.zh_cn) {
                                    DPS.text = partner_dps.ToString(ConstantValues.SCIENTIFIC_NOTATION);
                                    NextDPS.text = "下一级 +" + (partner_next_dps - partner_dps).ToString(ConstantValues.SCIENTIFIC_NOTATION) + "伤害";
                                }                        
                            }
                            else
                            {
                                // Example: buffed damage 10.4 and next 12.1 show 10 and "Next
                                // Level +2", since Math.Ceiling rounds the 1.7 gain up.
                                if (LanguageSwitching.language == LanguageSwitching.Language.en_us) {
                                    DPS.text = Math.Round(partner_dps).ToString();
                                    NextDPS.text = "Next Level +" + Math.Ceiling(partner_next_dps - partner_dps).ToString() + "ATK";
                                }
                                if (LanguageSwitching.language == LanguageSwitching.Language.zh_cn) {
                                    DPS.text = Math.Round(partner_dps).ToString();
                                    NextDPS.text = "下一级 +" + Math.Ceiling(partner_next_dps - partner_dps).ToString() + "伤害";
                                }
                            }
                            Level.text = _pr.level.ToString();
                            // The reset count is resetlevel / 1000 and is drawn only when that is
                            // above zero; an integer resetlevel of 2500 shows 2. Otherwise the
                            // previous text stays.
                            if (_pr.resetlevel / 1000 > 0)
                            {
                                ResetLevel.text = (_pr.resetlevel / 1000).ToString();
                            }
                            loglevel = _pr.level;

                            // Skills are drawn in config order: unlocked ones in full colour,
                            // locked ones in grey. Only the first locked skill stays visible,
                            // labelled with "Lv" and its unlock level on two lines; every later
                            // locked skill is made transparent. This needs skillList to hold at
                            // least _pc.skills.Count slots, each with an unlock-label Text.
                            bool hide_mode = false;
                            Texture2D t = null;
                            for (int i = 0; i < _pc.skills.Count; i++)
                            {
                                if (_pr.openSkillId.ContainsKey(_pc.skills[i].id))
                                {
                                    skillList[i].color = show_color;

                                    // When no icon file is found, the slot keeps its previous
                                    // sprite.
                                    ReadCacheTexture2D.GetTexture2D("icon_" + _pc.skills[i].id + ".png", out t);
                                    if (t != null)
                                    {
                                        skillList[i].sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f), 100);
                                    }

                                    skillopenList[skillList[i]].text = string.Empty;
                                }
                                else
                                {
                                    skillList[i].color = show_color;

                                    ReadCacheTexture2D.GetTexture2D("icon_" + _pc.skills[i].id + ".png", out t);
                                    if (t != null)
                                    {
                                        Texture2D gray_tex = TexColored.Texture2DToGray(t);
                                        skillList[i].sprite = Sprite.Create(gray_tex, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f), 100);
                                    }

                                    if (hide_mode)
                                    {
                                        skillList[i].color = hide_color;   
                                        skillopenList[skillList[i]].text = string.Empty;
                                    }
                                    else
                                    {
                                        hide_mode = true;
                                        skillopenList[skillList[i]].text = "Lv\n" + _pc.skills[i].openLevel;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {//死亡阶段
                        // Death stage; resetting loglevel forces the full alive redraw after
                        // revival.
                        loglevel = 0;

                        MoneyIcon.sprite = MoneyIcon_ingot;

                        Icon.color = death_color;
                        // Seconds since death are measured from ConstantValues.origin and compared
                        // with _pr.DeathTime, and every full 100 seconds lowers the ingot price by
                        // one. Example: RevivePrice 30 and 450 s dead give floor(4.5) = 4, so the
                        // price is 26.
                        TimeSpan now = System.DateTime.Now - ConstantValues.origin;
                        double elapsed = now.TotalSeconds - _pr.DeathTime;
                        elapsed = Math.Floor(elapsed / 100);

                        // The label stays at zero once the elapsed discount exceeds the base
                        // price.
                        int price = Math.Max(0, (int)(_pr.RevivePrice() - elapsed));
                        ButtonPriceText.text = price.ToString();
                        if (logingot >= price)
                        {
                            BuyAndUplevel.interactable = true;
                        }
                        else
                            BuyAndUplevel.interactable = false;

                        // Remaining revive time is ReviveTime minus seconds since death, taken as
                        // an absolute value before formatting.
                        double time = _pr.ReviveTime();
                        double eta = time - (((System.DateTime.Now - ConstantValues.origin).TotalSeconds) - _pr.DeathTime);
                        eta = Math.Abs(eta);
                        // Adding the seconds to DateTime.MinValue gives a clock value that the
                        // mm:ss format can print; 125 s shows 02:05.
                        DateTime dtime = DateTime.MinValue.Add(new TimeSpan(0, 0, 0, (int)eta));
                        if (LanguageSwitching.language == LanguageSwitching.Language.en_us) {
                            DPS.text = "Revive time:" + dtime.ToString(@"mm\:ss");
                            NextDPS.text = "Revive";
                        }
                        if (LanguageSwitching.language == LanguageSwitching.Language.zh_cn) {
                            DPS.text = "复活时间:" + dtime.ToString(@"mm\:ss");
                            NextDPS.text = "复活";
                        }
                        
                        // Only switched from DefaultStatus, which the start of each tick sets.
                        if (ButtomImage.sprite == DefaultStatus)
                            ButtomImage.sprite = RevivalStatus;
                    }
                }
            }
        }

        /// <summary>
        /// Binds an owned partner, so from here on the coroutine uses the alive or death view. The
        /// name and the full-colour icon are set at once; the other labels wait for the next tick.
        /// </summary>
        public void UpdatePartners(IPartners pr, PartnerConfig.PartnerConfig pc)
        {
            this._pr = pr;
            this._pc = pc;

            Name.text = pc.name;

            Texture2D icon_tex = null;
            ReadCacheTexture2D.GetTexture2D("icon_" + pc.id + ".png", out icon_tex);
            if (icon_tex != null)
            {
                Sprite icon_sp = Sprite.Create(icon_tex, new Rect(0, 0, icon_tex.width, icon_tex.height), new Vector2(0.5f, 0.5f), 100);
                Icon.sprite = icon_sp;
            }
        }

        /// <summary>
        /// Binds a partner that can still be hired. _pr is left as it is, so the hire view appears
        /// only while _pr is null. The icon and the first skill are greyed, and _pc.skills must
        /// have at least one entry.
        /// </summary>
        public void ShowBuy(PartnerConfig.PartnerConfig pc)
        {
            this._pc = pc;

            Name.text = pc.name;

            Texture2D icon_tex;
            ReadCacheTexture2D.GetTexture2D("icon_" + pc.id + ".png", out icon_tex);
            if (icon_tex != null)
            {
                Sprite icon_sp = Sprite.Create(TexColored.Texture2DToGray(icon_tex), new Rect(0, 0, icon_tex.width, icon_tex.height), new Vector2(0.5f, 0.5f), 100);
                Icon.sprite = icon_sp;
            }

            Texture2D t = null;
            skillList[0].color = show_color;
            ReadCacheTexture2D.GetTexture2D("icon_" + _pc.skills[0].id + ".png", out t);
            if (t != null)
            {
                Texture2D gray_tex = TexColored.Texture2DToGray(t);
                skillList[0].sprite = Sprite.Create(gray_tex, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f), 100);
            }
        }

        /// <summary>
        /// Cached copper enables hire and level-up; cached ingots enable revive.
        /// </summary>
        public void UpHeroCopper(double copper)
        {
            // Only stored; the button reflects it on the next half-second tick.
            logcopper = copper;
        }

        public void UpHeroIngot(long ingot)
        {
            logingot = ingot;
        }

        /// <summary>
        /// PartnerInfo gets a null model for a partner not yet hired.
        /// </summary>
        public void ShowPartnerInfo()
        {
            if (_pr == null) PartnerInfo.Show(null, _pc);
            else PartnerInfo.Show(_pr, _pc);
        }

        /// <summary>
        /// Reports a count of 1. For a dead partner it returns right after reporting, so a revive
        /// click never opens the multi-level buttons. For a partner not yet hired it only reports.
        /// </summary>
        void Click()
        {
            if (_pr != null)
            {
                if(_pr.isDeath == true)
                {
                    callback(_pc.id, 1);
                    return;
                }
            }

            if (callback != null) callback(_pc.id, 1);

            if (_pr != null)
            {
                // Second click inside the one-second window: each multi-level button is shown with
                // its price when cached copper covers its 10 or 100 levels, and hidden otherwise.
                if (show_multiUp)
                {
                    double temp_m10 = _pr.multiUpMoney(10);
                    double temp_m100 = _pr.multiUpMoney(100);

                    if (temp_m10 <= logcopper)
                    {
                        mult_up_10.Show();

                        if (temp_m10 > ConstantValues.SWITCHING_NUMBER_DISPLAY)
                        {
                            mult_up_10.Price.text = temp_m10.ToString(ConstantValues.SCIENTIFIC_NOTATION);
                        }
                        else
                        {
                            mult_up_10.Price.text = Math.Round(temp_m10).ToString();
                        }
                    }
                    else mult_up_10.Hide();

                    if (temp_m100 <= logcopper)
                    {
                        mult_up_100.Show();

                        if (temp_m100 > ConstantValues.SWITCHING_NUMBER_DISPLAY)
                        {
                            mult_up_100.Price.text = temp_m100.ToString(ConstantValues.SCIENTIFIC_NOTATION);
                        }
                        else
                        {
                            mult_up_100.Price.text = Math.Round(temp_m100).ToString();
                        }
                    }
                    else mult_up_100.Hide();

                }
                else
                {
                    // First click opens the window; ShowMultUP closes it after one second.
                    show_multiUp = true;
                    StartCoroutine(ShowMultUP());
                }

                // Every click on an owned partner restarts the three-second hide timer.
                runHideUp();
            }
        }

        /// <summary>
        /// Stopping the previous HideMultUP first means the buttons hide three seconds after the
        /// last click, not after the first.
        /// </summary>
        void runHideUp()
        {
            if (hide_mult_up != null) StopCoroutine(hide_mult_up);
            hide_mult_up = StartCoroutine(HideMultUP());
        }

        IEnumerator ShowMultUP()
        {
            yield return new WaitForSeconds(1);
            show_multiUp = false;
        }

        /// <summary>
        /// Also closes the click window, so the next click starts a new one.
        /// </summary>
        IEnumerator HideMultUP()
        {
            yield return new WaitForSeconds(3);
            show_multiUp = false;
            mult_up_10.Hide();
            mult_up_100.Hide();
        }

        /// <summary>
        /// Same display rule as the main price: scientific notation above
        /// ConstantValues.SWITCHING_NUMBER_DISPLAY, rounded below.
        /// </summary>
        void UpdateMultPrice(MultUpdate mu, double hm)
        {
            if (hm > ConstantValues.SWITCHING_NUMBER_DISPLAY)
                mu.Price.text = hm.ToString(ConstantValues.SCIENTIFIC_NOTATION);
            else
                mu.Price.text = Math.Round(hm).ToString();
        }
    }
}
