/*
 * Builds one row per partner in the price list and keeps it current. A row click becomes Buy,
 * Revival or Uplevel on PartnerSignal, depending on the partner's state at click time. Refresh
 * redraws one row, Reset redraws all of them, and every frame each row gets the hero's copper and
 * ingot.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace MainScene
{
    public class PartnersUIView : View
    {
        public GameObject PartnerUIPrefab;
        public Transform List;
    }

    public class PartnersUIMediator : Mediator
    {
        [Inject]
        public PartnersUIView view { get; set; }
        [Inject]
        public IHeroModel hero { get; set; }
        [Inject]
        public IPartnersModel partners { get; set; }
        [Inject]
        public PartnerSignal partnerSignal { get; set; }

        /// <summary>
        /// Keyed by partner config id.
        /// </summary>
        Dictionary<string, PartnerUI> rows = new Dictionary<string, PartnerUI>();

        public override void OnRegister()
        {
            foreach (PartnerConfig.PartnerConfig pc in partners.GetPartnerPriceList())
            {
                GameObject go = Instantiate(view.PartnerUIPrefab);
                go.name = pc.id;
                go.transform.SetParent(view.List);
                rows[pc.id] = go.GetComponent<PartnerUI>();
                // The row calls back with its id and a count; the count is passed on only for
                // Uplevel.
                rows[pc.id].callback = Click;
                ShowRow(pc.id);
            }
            partnerSignal.AddListener(OnPartner);
        }

        public override void OnRemove()
        {
            partnerSignal.RemoveListener(OnPartner);
        }

        void Update()
        {
            foreach (PartnerUI row in rows.Values)
            {
                // Pushed every frame so rows can update affordability without events.
                row.UpHeroCopper(hero.copper);
                row.UpHeroIngot(hero.ingot);
            }
        }

        void ShowRow(string id)
        {
            IPartners pr = partners.GetPlayerPartner(id);
            PartnerConfig.PartnerConfig pc = partners.GetPartnerConfigById(id);
            // UpdatePartners(null, pc) 清掉重置前的伙伴
            rows[id].UpdatePartners(pr, pc);
            // Partners not yet recruited also get the purchase display.
            if (pr == null)
                rows[id].ShowBuy(pc);
        }

        void Click(string id, int n)
        {
            IPartners pr = partners.GetPlayerPartner(id);
            // Checked in order: not recruited buys, dead revives, otherwise upgrade by n.
            if (pr == null)
                partnerSignal.Dispatch(GameEvent.PartnersEvent.Buy, id, 0);
            else if (pr.isDeath)
                partnerSignal.Dispatch(GameEvent.PartnersEvent.Revival, id, 0);
            else
                partnerSignal.Dispatch(GameEvent.PartnersEvent.Uplevel, id, n);
        }

        void OnPartner(GameEvent.PartnersEvent pe, string id, int n)
        {
            if (pe == GameEvent.PartnersEvent.Refresh && rows.ContainsKey(id))
                ShowRow(id);
            // Reset carries no id filter, so every row is redrawn.
            if (pe == GameEvent.PartnersEvent.Reset)
                foreach (string rid in rows.Keys)
                    ShowRow(rid);
        }
    }
}
