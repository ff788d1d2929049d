/*
 * Level-up buttons for 1, 10 and 100 levels, each dispatched as UP_HERO_LEVEL with its count.
 * Every frame refreshes the three prices and enables only the buttons the hero's copper covers.
 */
using strange.extensions.mediation.impl;
using UnityEngine.UI;

namespace MainScene
{
    public class UpdateHeroView : View
    {
        public Button UpLevel;
        public Text UpLevelPrice;
        public MultUpdate Mult10;
        public MultUpdate Mult100;
    }

    public class UpdateHeroMediator : Mediator
    {
        [Inject]
        public UpdateHeroView view { get; set; }
        [Inject]
        public IHeroModel hero { get; set; }
        [Inject]
        public HeroActionSignal heroActionSignal { get; set; }

        public override void OnRegister()
        {
            view.UpLevel.onClick.AddListener(() => heroActionSignal.Dispatch(GameEvent.UP_HERO_LEVEL, 1));
            // These callbacks are called by MultUpdate's own button.
            view.Mult10.up_call_back = () => heroActionSignal.Dispatch(GameEvent.UP_HERO_LEVEL, 10);
            view.Mult100.up_call_back = () => heroActionSignal.Dispatch(GameEvent.UP_HERO_LEVEL, 100);
        }

        void Update()
        {
            view.UpLevelPrice.text = InfoMediator.Num(hero.upmoney);
            view.UpLevel.interactable = hero.copper >= hero.upmoney;
            // Batch prices are recomputed every frame, so they follow level and copper changes.
            UpMult(view.Mult10, hero.multiUpMoney(10));
            UpMult(view.Mult100, hero.multiUpMoney(100));
        }

        void UpMult(MultUpdate mu, double price)
        {
            mu.Price.text = InfoMediator.Num(price);
            mu.Btn.interactable = hero.copper >= price;
        }
    }
}
