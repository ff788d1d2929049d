/*
 * Drives the quake panel: a buy button with the next price, and one row per owned quake with an
 * upgrade action. OnRegister re-applies buffs for quakes in the loaded save and builds their rows;
 * later rows are created on Refresh for owned ids. Each frame updates the buy button and rows with
 * the hero's quake bits, and each non-reset scene switch dispatches AddQuakeBit.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace MainScene
{
    public class QuakeView : View
    {
        public Button Buy;
        public Text BuyPrice;
        public GameObject QuakeUIPrefab;
        public Transform List;
    }

    public class QuakeMediator : Mediator
    {
        [Inject]
        public QuakeView view { get; set; }
        [Inject]
        public IHeroModel hero { get; set; }
        [Inject]
        public IQuakeModel qm { get; set; }
        [Inject]
        public QuakeSignal quakeSignal { get; set; }
        [Inject]
        public SwitchScenesSignal switchScenesSignal { get; set; }

        Dictionary<string, QuakeUI> rows = new Dictionary<string, QuakeUI>();

        public override void OnRegister()
        {
            // Buy carries no id.
            view.Buy.onClick.AddListener(() => quakeSignal.Dispatch(GameEvent.QuakeEvent.Buy, string.Empty));
            // 读档后的震卦buff
            foreach (string id in hero.quakes)
            {
                // Buffs are applied before the row is shown, restoring them after a load.
                qm.Refresh(id, hero.quakeLevel[id]);
                ShowQuake(id);
            }
            quakeSignal.AddListener(OnQuake);
            switchScenesSignal.AddListener(OnSwitch);
        }

        public override void OnRemove()
        {
            quakeSignal.RemoveListener(OnQuake);
            switchScenesSignal.RemoveListener(OnSwitch);
        }

        void Update()
        {
            // The price comes from how many quakes are owned.
            long price = qm.getNextPrice(hero.quakes.Count);
            view.BuyPrice.text = price.ToString();
            // Disabled once every quake is owned or when bits fall short.
            view.Buy.interactable = hero.quakes.Count < qm.QuakeNum && hero.quakebit >= price;
            foreach (QuakeUI row in rows.Values)
            {
                row.UpQuake(hero.quakebit);
            }
        }

        void ShowQuake(string id)
        {
            // A row is created once and then reused for later updates.
            if (!rows.ContainsKey(id))
            {
                GameObject go = Instantiate(view.QuakeUIPrefab);
                go.name = id;
                go.transform.SetParent(view.List);
                rows[id] = go.GetComponent<QuakeUI>();
                // The lambda captures this row's id.
                rows[id].callback = () => quakeSignal.Dispatch(GameEvent.QuakeEvent.Uplevel, id);
            }
            rows[id].UpdateQuake(qm.findQuakeById(id), hero.quakebit, hero.quakeLevel[id]);
        }

        void OnQuake(GameEvent.QuakeEvent qe, string id)
        {
            // Refresh for an id not yet owned is ignored; after a purchase the first Refresh
            // creates the row.
            if (qe == GameEvent.QuakeEvent.Refresh && hero.quakes.Contains(id))
                ShowQuake(id);
        }

        void OnSwitch(bool reset)
        {
            // Reset switches grant no quake bits.
            if (!reset)
                quakeSignal.Dispatch(GameEvent.QuakeEvent.AddQuakeBit, string.Empty);
        }
    }
}
