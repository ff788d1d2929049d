/*
 * Acts on the hero skill named by id, according to the injected skill event. Buying a skill costs
 * its first price. Raising its level costs the price for its current level. Using it either resets
 * the whole run, for one id, or starts a timed ghost attack that repeatedly dispatches hero boss
 * attacks, for another. Any non-empty id ends with a Refresh skill signal, and this command
 * returns at once on Refresh, so that dispatch does not trigger further work.
 */
using strange.extensions.command.impl;

namespace MainScene
{
    public class HeroSkillCommand:Command
    {
		public bool gattack=false;
        [Inject]
        public IHeroModel hero_model{ get; set;}
        [Inject]
        public IMonsterModel mmodel{ get; set;}
        [Inject]
        public IPartnersModel pmodel{ get; set;}
        [Inject]
        public PartnerSignal partner_signal{ get; set;}
        [Inject]
        public IHeroSkillStatusModel hero_skill_model{ get; set;}

        [Inject]
        public HeroSkillSignal hero_skill_signal{ get; set;}
        [Inject]
        public GameEvent.SkillEvent event_type{ get; set;}

        [Inject]
		public HeroActionSignal heroactionSignal{ get; set;}

        [Inject]
        public SwitchScenesSignal switchScenesSignal{ get; set;}

        [Inject]
        public string id{ get; set;}

        public override void Execute()
        {

            // This early return is what keeps the Refresh dispatched at the end of Execute from
            // doing anything when it comes back here.
            if (event_type == GameEvent.SkillEvent.Refresh)
            {
                return;
            }

            if (event_type == GameEvent.SkillEvent.Buy)
            {
                if(hero_model.Buy(hero_skill_model.getSkillConfig(id).price[0]))
                {
                    hero_model.UpSkillLevel(id);
                }
            }

            if (event_type == GameEvent.SkillEvent.Uplevel)
            {
                // An unowned skill reads as level 0. The next check also requires the key, so
                // Uplevel only affects skills that have already been bought.
                int level=hero_model.skillLevel.ContainsKey(id) ? hero_model.skillLevel[id] : 0;

                // The price list bounds the level. With three prices, a skill at level 0, 1 or 2
                // can still be raised, and level 3 stops.
                if (hero_model.skillLevel.ContainsKey(id)&&level < hero_skill_model.getSkillConfig(id).price.Count)
                {
                    if (hero_model.Buy (hero_skill_model.getSkillConfig (id).price [level]))
                    {
                        hero_model.UpSkillLevel (id);
                    }
                }
            }

            if (event_type == GameEvent.SkillEvent.Use)
            {
                if (id == "14107")
                {
					// The hero reset receives the big checkpoint before mmodel.ResetLevel runs.
					// After that, the partners and skill status are reset, the scene switch is
					// signalled and the partners are told to reset.
					hero_model.ResetLevel(mmodel.BigCheckpoint);
					mmodel.ResetLevel();
					pmodel.Reset();
					hero_skill_model.Reset();
					switchScenesSignal.Dispatch(true);
					partner_signal.Dispatch(GameEvent.PartnersEvent.Reset,string.Empty,0);
                   
                }
                else
                {
                    // Clearing gattack when the skill is ready lets the check below start a new
                    // ghost attack after this use.
                    if (id == "14102"&&hero_skill_model.SkillReady(id))
                    {
						gattack=false;
                    }
					hero_skill_model.UseSkill (id);

					// The ghost attack starts only while the skill still has effective time left
					// and gattack is false. Its strength is the skill value at the hero's current
					// level, truncated to int, and each callback dispatches a hero boss attack.
					if (id == "14102" && hero_skill_model.RemainingEffectiveTime (id) >= 0&&!gattack) {
						gattack=true;
						GhostHeroAttack.Attack(hero_skill_model, id, (int)(hero_skill_model.getValue (id, hero_model.skillLevel [id])), ()=>{
							heroactionSignal.Dispatch (GameEvent.ATTACK_BOSS, 0);
						});
					}

					

                }



            }

            // An empty id means no skill was named, so no refresh is sent.
            if (id != string.Empty)
            {
                hero_skill_signal.Dispatch(GameEvent.SkillEvent.Refresh,id);
            }


            event_type = GameEvent.SkillEvent.None;
            id = string.Empty;
        }
    }
}
