/*
 * Creates one animation object per configured partner and sets its visible and dead flags from the
 * hero's partner lists. A coroutine re-syncs every animation each second and makes each alive
 * partner play an attack whose completion dispatches Attack. Reset removes every animation, and
 * Refresh re-syncs one.
 */
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace MainScene
{
    public class PartnersView : View
    {
        public GameObject PartnerAnimPrefab;
        public Transform List;
    }

    public class PartnersMediator : Mediator
    {
        [Inject]
        public PartnersView view { get; set; }
        [Inject]
        public IHeroModel hero { get; set; }
        [Inject]
        public IPartnersModel partners { get; set; }
        [Inject]
        public PartnerSignal partnerSignal { get; set; }

        Dictionary<string, PartnerAnim> anims = new Dictionary<string, PartnerAnim>();

        public override void OnRegister()
        {
            foreach (PartnerConfig.PartnerConfig pc in partners.GetPartnerPriceList())
            {
                GameObject go = Instantiate(view.PartnerAnimPrefab);
                go.name = pc.id;
                go.transform.SetParent(view.List);
                anims[pc.id] = go.GetComponent<PartnerAnim>();
                // The id lets Flash and Attack look the partner up in the hero's lists.
                anims[pc.id].id = pc.id;
                Flash(anims[pc.id]);
            }
            partnerSignal.AddListener(OnPartner);
            StartCoroutine(Attack());
        }

        public override void OnRemove()
        {
            partnerSignal.RemoveListener(OnPartner);
        }

        void Flash(PartnerAnim anim)
        {
            anim.Show = hero.openPartners.Contains(anim.id);
            anim.Death = hero.deathPartners.Contains(anim.id);
            // Init runs after both flags are set so it sees the current state.
            anim.Init();
        }

        void OnPartner(GameEvent.PartnersEvent pe, string id, int n)
        {
            // Entries stay in the dictionary after Remove, so the next tick's Flash re-inits them
            // from the hero's lists.
            if (pe == GameEvent.PartnersEvent.Reset)
                foreach (PartnerAnim anim in anims.Values)
                    anim.Remove();
            if (pe == GameEvent.PartnersEvent.Refresh && anims.ContainsKey(id))
                Flash(anims[id]);
        }

        // 每秒一次: 同步死亡状态(Boss死亡不带id), 存活的伙伴攻击
        IEnumerator Attack()
        {
            for (; ; )
            {
                // Waits first, so the first attack comes a second after registration.
                yield return new WaitForSeconds(1);
                foreach (PartnerAnim anim in anims.Values)
                {
                    Flash(anim);
                    // Copied to a local so the callback dispatches this partner's id.
                    string id = anim.id;
                    // Attacking is decided by alivePartners, separately from the Show and Death
                    // flags.
                    if (hero.alivePartners.Contains(id))
                        anim.OnAttack(() => partnerSignal.Dispatch(GameEvent.PartnersEvent.Attack, id, 0));
                }
            }
        }
    }
}
