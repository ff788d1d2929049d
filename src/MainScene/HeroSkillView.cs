/*
 * Builds one skill row per skill id from a prefab and keeps each row's level, price, button states
 * and timer text in step with the hero and skill-status models. Button clicks become
 * HeroSkillSignal dispatches. A Refresh on that signal redraws one row, and a coroutine redraws
 * every row each half second so countdowns move without any event. Skill 14107 first opens the
 * reset-level window with rewards taken from the hero and monster, and dispatches Use only from
 * that window's confirm action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace MainScene
{
    public class HeroSkillView : View
    {
        public GameObject SkillPrefab;
        public Transform List;
        public WindowManager ResetLevelWindow;
    }

    //技能行
    public class HeroSkillUI : MonoBehaviour
    {
        public Text Name;
        public Text Level;
        public Text Price;
        public Text Time;
        public Button Up;
        public Button Use;
    }

    public class HeroSkillMediator : Mediator
    {
        [Inject]
        public HeroSkillView view { get; set; }
        [Inject]
        public IHeroModel hero { get; set; }
        [Inject]
        public IMonsterModel monster { get; set; }
        [Inject]
        public IHeroSkillStatusModel skills { get; set; }
        [Inject]
        public HeroSkillSignal skillSignal { get; set; }

        /// <summary>
        /// Keyed by skill id and filled only in OnRegister; Flash indexes it directly, so it must
        /// only get ids that have a row.
        /// </summary>
        Dictionary<string, HeroSkillUI> rows = new Dictionary<string, HeroSkillUI>();

        public override void OnRegister()
        {
            foreach (string id in skills.AllSkillId)
            {
                GameObject go = Instantiate(view.SkillPrefab);
                go.name = id;
                go.transform.SetParent(view.List);
                HeroSkillUI row = go.GetComponent<HeroSkillUI>();
                row.Name.text = id;
                // Buy or Uplevel is chosen when the button is clicked, not when the row is built,
                // so a skill bought later upgrades on its next click.
                row.Up.onClick.AddListener(() => skillSignal.Dispatch(hero.skillLevel.ContainsKey(id) ? GameEvent.SkillEvent.Uplevel : GameEvent.SkillEvent.Buy, id));
                row.Use.onClick.AddListener(() => Use(id));
                rows[id] = row;
            }
            skillSignal.AddListener(OnSkill);
            // The coroutine runs as long as this GameObject is active; OnRemove only drops the
            // signal listener.
            StartCoroutine(Tick());
        }

        public override void OnRemove()
        {
            skillSignal.RemoveListener(OnSkill);
        }

        void Use(string id)
        {
            // Any other id is used at once; only this one goes through the reset window first.
            if (id != "14107")
            {
                skillSignal.Dispatch(GameEvent.SkillEvent.Use, id);
                return;
            }
            // 重置奖励震元, 与 HeroModel.ResetLevel 相同: 等级/10 + 伙伴数 + 大关卡
            ResetLevelUI.LevelReward = hero.level / 10;
            ResetLevelUI.PartnersReward = hero.openPartners.Count;
            ResetLevelUI.CheckpointReward = monster.BigCheckpoint;
            // The Use dispatch waits for the window's confirm, so closing it another way uses
            // nothing.
            ResetLevelUI.UseReset = () =>
            {
                skillSignal.Dispatch(GameEvent.SkillEvent.Use, id);
                view.ResetLevelWindow.SwitchToHide();
            };
            ResetLevelUI.Show();
        }

        void OnSkill(GameEvent.SkillEvent se, string id)
        {
            // Refresh events for ids without a row are ignored.
            if (se == GameEvent.SkillEvent.Refresh && rows.ContainsKey(id))
                Flash(id);
        }

        IEnumerator Tick()
        {
            for (; ; )
            {
                foreach (string id in rows.Keys)
                    Flash(id);
                yield return new WaitForSeconds(0.5f);
            }
        }

        void Flash(string id)
        {
            HeroSkillUI row = rows[id];
            HeroSkillsConfig.Skill sc = skills.getSkillConfig(id);
            bool owned = hero.skillLevel.ContainsKey(id);
            // An unowned skill shows level 0, so its price slot 0 is the buy price.
            int level = owned ? hero.skillLevel[id] : 0;
            // Owned skills re-apply their level to the skill-status model on every redraw,
            // including each half-second tick.
            if (owned)
                skills.Refresh(id, level);

            row.Level.text = level.ToString();
            // The price list is indexed by the current level, e.g. with 3 prices and level 3 the
            // row shows "Max" and the next line disables Up.
            row.Price.text = level < sc.price.Count ? InfoMediator.Num(sc.price[level]) : "Max";
            row.Up.interactable = level < sc.price.Count && hero.copper >= sc.price[level];
            row.Use.interactable = owned && skills.SkillReady(id);

            // 效果剩余时间, 否则冷却剩余时间
            double effect = skills.RemainingEffectiveTime(id);
            // Remaining cooldown is cooldown minus seconds since last use, e.g. 60 s cooldown used
            // 45.2 s ago gives 14.8, shown as "CD 15s"; a skill never used gives 0.
            double cool = skills.UseTime.ContainsKey(id) ? sc.cooldown - (DateTime.Now - skills.UseTime[id]).TotalSeconds : 0;
            // A running effect takes precedence over cooldown in the timer text.
            if (effect > 0)
                row.Time.text = Math.Ceiling(effect) + "s";
            else if (cool > 0)
                row.Time.text = "CD " + Math.Ceiling(cool) + "s";
            else
                row.Time.text = string.Empty;
        }
    }
}
