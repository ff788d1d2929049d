/*
 * Drives one shop item paid in ingots. Init loads its icon, keeps the hero and monster models and
 * wires the button. FixedUpdate then keeps the button state and labels in step with the hero's
 * ingots and with conditions tied to particular item ids. A click asks for confirmation before
 * reporting the item id through buy_call_back.
 */
using System;
using UnityEngine;
using MainScene;
using UnityEngine.UI;
using GProtocol;
using PartnerConfig;


namespace MainScene
{
    public class PropsUI : MonoBehaviour
    {
        public string Id;
        public Image Icon;
        public int Price;
        public Text PriceText;
        public Text BuyNumber;
        public Button Btn;

        IHeroModel hero = null;
        IMonsterModel monster = null;
        /// <summary>
        /// Keeps FixedUpdate idle until Init has supplied the models.
        /// </summary>
        bool init_static = false;

        public Action<string> buy_call_back { get; set; }

        public void Init(IHeroModel hero, IMonsterModel monster)
        {
            if (Id != null && Id != string.Empty)
            {
                Texture2D icon_tex = null;
                ReadCacheTexture2D.GetTexture2D("icon_" + Id + ".png", out icon_tex);
                if (icon_tex != null)
                {
                    Sprite icon_sp = Sprite.Create(icon_tex, new Rect(0, 0, icon_tex.width, icon_tex.height), new Vector2(0.5f, 0.5f), 100);
                    Icon.sprite = icon_sp;
                }
            }
            this.hero = hero;
            this.monster = monster;
            init_static = true;
            Btn.onClick.AddListener(BuyProps);
        }

        private string logBtnStr = "购 买";
        void FixedUpdate()
        {
            if (init_static == true)
            {
                if (BuyNumber != null)
                {
                    // The displayed number grows exponentially with monster.BigCheckpoint; at 0 it
                    // is 1891.5, which Math.Round takes to the even value 1892.
                    double price = 1891.5 * Math.Exp(0.4688 * monster.BigCheckpoint);
                    if (price > ConstantValues.SWITCHING_NUMBER_DISPLAY)
                        BuyNumber.text = Math.Round(price).ToString(ConstantValues.SCIENTIFIC_NOTATION);
                    else
                        BuyNumber.text = Math.Round(price).ToString();
                }

                // Base rule; the item-specific checks below can override it.
                if (hero.ingot >= Price)
                {
                    Btn.interactable = true;
                }
                else
                {
                    Btn.interactable = false;
                }

                // This item is also blocked while GhostHeroAttack.isRun is set.
                if (Id == "16103")
                {
                    if (GhostHeroAttack.isRun == true)
                    {
                        Btn.interactable = false;
                    }
                    else
                    {
                        if (hero.ingot >= Price)
                        {
                            Btn.interactable = true;
                        }
                    }
                }

                // While the stored end time for this item lies ahead, the button is disabled and
                // its label shows the remaining time, for example 90 seconds as 00:01:30. Once
                // that time has passed, the label returns to logBtnStr and the button is enabled,
                // which overrides the ingot check.
                if (Id == "16104" && PropsMode.slogEndTime.ContainsKey("16104"))
                {
                    TimeSpan ts = PropsMode.slogEndTime["16104"] - DateTime.Now;
                    double eta = ts.TotalSeconds;
                    Text btnTxt = Btn.GetComponentInChildren<Text>();
                    if (eta > 0)
                    {
                        Btn.interactable = false;
                    }
                    else
                    {
                        btnTxt.text = logBtnStr;
                        Btn.interactable = true;
                    }

                    if (btnTxt != null && eta > 0)
                    {
                        DateTime dateTime = new DateTime(ts.Ticks);
                        btnTxt.text = dateTime.ToString(@"HH\:mm\:ss");
                    }
                }
            }
        }

        void BuyProps()
        {
            if (buy_call_back != null)
            {
                // Id is copied so the confirmation reports the id as it was at click time. Nothing
                // is reported unless the player confirms in TwoStepsIdentified, whose yes action
                // is replaced on every click.
                string id = Id;
                TwoStepsIdentified.yes = () =>
                {
                    buy_call_back(id);
                };
                TwoStepsIdentified.Show();
            }
        }
    }
}
