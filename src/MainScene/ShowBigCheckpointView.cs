/*
 * On every scene-switch signal, reset or not, activates the mask animation and sends it the
 * current stage number.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace MainScene
{
    public class ShowBigCheckpointView : View
    {
        public GameObject MaskAnim;
    }

    public class ShowBigCheckpointMediator : Mediator
    {
        [Inject]
        public ShowBigCheckpointView view { get; set; }
        [Inject]
        public IMonsterModel monster { get; set; }
        [Inject]
        public SwitchScenesSignal switchScenesSignal { get; set; }

        public override void OnRegister()
        {
            switchScenesSignal.AddListener(OnSwitch);
        }

        public override void OnRemove()
        {
            switchScenesSignal.RemoveListener(OnSwitch);
        }

        void OnSwitch(bool reset)
        {
            view.MaskAnim.SetActive(true);
            // SendMessage calls PlayAnim on components of this object, so one of them must define
            // it.
            view.MaskAnim.SendMessage("PlayAnim", monster.BigCheckpoint);
        }
    }
}
