/*
 * Shows a reward button at random intervals; clicking it dispatches a copper reward as a multiple
 * of the current monster's reward and hides the button.
 */
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace MainScene
{
    public class RandomRewardView : View
    {
        public Button Reward;
    }

    public class RandomRewardMediator : Mediator
    {
        [Inject]
        public RandomRewardView view { get; set; }
        [Inject]
        public IMonsterModel monster { get; set; }
        [Inject]
        public RewardSignal rewardSignal { get; set; }

        public override void OnRegister()
        {
            view.Reward.onClick.AddListener(() =>
            {
                // Unity's integer Random.Range excludes the maximum, so the multiplier is 2 to 5,
                // e.g. 22.5 copper times 4 gives 90.
                rewardSignal.Dispatch(GameEvent.REWARD_COPPERS, monster.RewardCopper * Random.Range(2, 6));
                view.Reward.gameObject.SetActive(false);
            });
            StartCoroutine(Show());
        }

        // 随机等20-60秒, 出现5秒
        IEnumerator Show()
        {
            for (; ; )
            {
                // Hidden at the start of every cycle, so an unclicked button disappears after 5
                // seconds.
                view.Reward.gameObject.SetActive(false);
                // The float overload includes both ends, giving a wait of 20 to 60 seconds.
                yield return new WaitForSeconds(Random.Range(20f, 60f));
                view.Reward.gameObject.SetActive(true);
                yield return new WaitForSeconds(5);
            }
        }
    }
}
