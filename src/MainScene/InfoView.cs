/*
 * Copies the hero's name, level, damage and currencies into text fields every frame, and supplies
 * Num, the shared number formatter other mediators use for prices and HP.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine.UI;

namespace MainScene
{
    public class InfoView : View
    {
        public Text Name;
        public Text Level;
        public Text Damage;
        public Text Copper;
        public Text Ingot;
        public Text QuakeBit;
    }

    public class InfoMediator : Mediator
    {
        [Inject]
        public InfoView view { get; set; }
        [Inject]
        public IHeroModel hero { get; set; }

        /// <summary>
        /// Polled each frame, so no signal is needed when these values change.
        /// </summary>
        void Update()
        {
            view.Name.text = StartCommand.UserName;
            view.Level.text = hero.level.ToString();
            view.Damage.text = Num(hero.damage);
            view.Copper.text = Num(hero.copper);
            view.Ingot.text = hero.ingot.ToString();
            view.QuakeBit.text = hero.quakebit.ToString();
        }

        // 超过一百万用科学计数法显示
        public static string Num(double n)
        {
            // Values above the threshold use the scientific format; the rest are rounded up to
            // whole numbers, e.g. 12.1 shows as "13".
            if (n > ConstantValues.SWITCHING_NUMBER_DISPLAY)
                return n.ToString(ConstantValues.SCIENTIFIC_NOTATION);
            return Math.Ceiling(n).ToString();
        }
    }
}
