/*
 * Shows monster HP, checkpoints and the boss countdown, and turns screen clicks and two buttons
 * into hero-action and boss-challenge signals. The mediator redraws on UPBossHPSignal and also
 * every frame. It times the boss fight itself and dispatches CHALLENGE_BOSS_FAILURE when the limit
 * passes. MonsterView keeps a static reference to its last-awoken instance so sBoomEffect can
 * spawn the copper effect from static code.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace MainScene
{
    public class MonsterView : View
    {
        public Text HP;
        public Text BigCheckpoint;
        public Text SmallCheckpoint;
        public Text BossTime;
        public Button ChallengeBoss;
        public Button SpikeBoss;
        public GameObject CopperEffect;

        /// <summary>
        /// Set in Awake, so sBoomEffect works only after a MonsterView has awoken.
        /// </summary>
        static MonsterView self;

        protected override void Awake()
        {
            self = this;
            base.Awake();
        }

        public static void sBoomEffect()
        {
            Instantiate(self.CopperEffect).GetComponent<CopperEffect>().BOOM();
        }
    }

    public class MonsterMediator : Mediator
    {
        [Inject]
        public MonsterView view { get; set; }
        [Inject]
        public IMonsterModel monster { get; set; }
        [Inject]
        public UPBossHPSignal upBossHPSignal { get; set; }
        [Inject]
        public HeroActionSignal heroActionSignal { get; set; }
        [Inject]
        public ChallengeBossSignal challengeBossSignal { get; set; }

        /// <summary>
        /// Accumulates only while the current monster is a boss.
        /// </summary>
        float bossTime;//毫秒

        public override void OnRegister()
        {
            ClickEvent.ClickList += OnClick;
            upBossHPSignal.AddListener(UpBossHP);
            view.ChallengeBoss.onClick.AddListener(() => challengeBossSignal.Dispatch(GameEvent.CHALLENGE_BOSS));
            view.SpikeBoss.onClick.AddListener(() => heroActionSignal.Dispatch(GameEvent.SPIKE_BOSS, 0));
        }

        public override void OnRemove()
        {
            ClickEvent.ClickList -= OnClick;
            upBossHPSignal.RemoveListener(UpBossHP);
        }

        void OnClick(Vector2 pos)
        {
            heroActionSignal.Dispatch(GameEvent.ATTACK_BOSS, 0);
        }

        void UpBossHP()
        {
            view.HP.text = InfoMediator.Num(monster.HP) + "/" + InfoMediator.Num(monster.MaxHP);
            view.BigCheckpoint.text = monster.BigCheckpoint.ToString();
            view.SmallCheckpoint.text = monster.SmallCheckpoint + "/" + monster.MaxSmallCheckpoint;
            // The challenge button appears only after a failed boss attempt.
            view.ChallengeBoss.gameObject.SetActive(monster.challengeBossFailure);
        }

        void Update()
        {
            // 道具16102和重置不发UPBossHPSignal, 每帧也刷新
            UpBossHP();
            if (!monster.isBOSS)
            {
                // Leaving the boss resets the timer, so each boss attempt starts from zero.
                bossTime = 0;
                view.BossTime.text = string.Empty;
                return;
            }
            // deltaTime is in seconds, so it is scaled to match the millisecond limit.
            bossTime += Time.deltaTime * 1000;
            if (bossTime > ConstantValues.BOSS_TIME_OUT)
            {
                // Reset before dispatching so the next frame does not fire the failure again.
                bossTime = 0;
                challengeBossSignal.Dispatch(GameEvent.CHALLENGE_BOSS_FAILURE);
                return;
            }
            // Seconds left rounded up, e.g. 3200 ms left shows 4.
            view.BossTime.text = Math.Ceiling((ConstantValues.BOSS_TIME_OUT - bossTime) / 1000).ToString();
        }
    }
}
