/*
 * Opens the offline-reward window at registration when StartCommand.OfflineReward is positive, and
 * its three buttons dispatch PickUp with choices 0, 1 and 2. The window stays open until a GetOk
 * event arrives on the same signal.
 */
using strange.extensions.mediation.impl;
using UnityEngine.UI;

namespace MainScene
{
    public class OfflineRewardView : View
    {
        public Text Reward;
        public Button Get1;
        public Button Get10;
        public Button Get50;
    }

    public class OfflineRewardMediator : Mediator
    {
        [Inject]
        public OfflineRewardView view { get; set; }
        [Inject]
        public OfflineRewardSignal offlineRewardSignal { get; set; }

        /// <summary>
        /// Window manager on the view's own GameObject, fetched in OnRegister before OnReward can
        /// use it.
        /// </summary>
        WindowManager wm;

        public override void OnRegister()
        {
            wm = view.GetComponent<WindowManager>();
            // The int carries the button's index, 0 to 2.
            view.Get1.onClick.AddListener(() => offlineRewardSignal.Dispatch(GameEvent.OfflineRewardEvent.PickUp, 0));
            view.Get10.onClick.AddListener(() => offlineRewardSignal.Dispatch(GameEvent.OfflineRewardEvent.PickUp, 1));
            view.Get50.onClick.AddListener(() => offlineRewardSignal.Dispatch(GameEvent.OfflineRewardEvent.PickUp, 2));
            offlineRewardSignal.AddListener(OnReward);
            // With zero or less to collect, the window is not shown.
            if (StartCommand.OfflineReward > 0)
            {
                view.Reward.text = InfoMediator.Num(StartCommand.OfflineReward);
                wm.SwitchToShow();
            }
        }

        public override void OnRemove()
        {
            offlineRewardSignal.RemoveListener(OnReward);
        }

        void OnReward(GameEvent.OfflineRewardEvent evt, int n)
        {
            if (evt == GameEvent.OfflineRewardEvent.GetOk)
                wm.SwitchToHide();
        }
    }
}
