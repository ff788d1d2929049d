/*
 * Applies the shop item named by id. Each item needs at least 100 ingots and costs 100 through
 * BuyProps. The four items give a copper reward that grows with the big checkpoint, halve the
 * monster's HP, start a ghost attack, or record a 24-hour buff entry. Any other id does nothing,
 * and no refresh is dispatched.
 */
using System;
using strange.extensions.command.impl;
using UnityEngine;
namespace MainScene
{
	public class PropsCommand:Command
	{
        [Inject]
		public IHeroModel hero{get;set;}
		[Inject]
		public IMonsterModel monster{ get; set;}

		[Inject]
		public IPropsMode props{ get; set;}
        [Inject]
        public PropsSignal signal{ get; set;}
        [Inject]
        public HeroActionSignal heroactionSignal{ get; set;}

        [Inject]
		public string id{ get; set;}
		

		public override void Execute ()
		{
			double reward;
            switch(id)
            {
                case "16101":
			            if (hero.ingot >= 100)
			            {
				            if (hero.BuyProps (100)) {
					            // The reward is 1891.5 · e^(0.4688 · BigCheckpoint). At checkpoint
					            // 0 it is 1891.5, and each further checkpoint multiplies it by
					            // about 1.598.
					            reward=1891.5 * Math.Exp (0.4688 * monster.BigCheckpoint);
					            hero.UpCopper (reward);
				            }
			            }
                    break;
                case "16102":
                    if (hero.ingot >= 100 && hero.BuyProps(100))
                    {
                        // Subtracting half of the current HP leaves the other half.
                        monster.HP -= monster.HP / 2;
                    }
                    break;
                case "16103":
                    if (hero.ingot >= 100 && hero.BuyProps(100)) {
					// Each callback from the ghost attack dispatches a hero boss attack.
					GhostHeroAttack.Attack(120,30, ()=>{
						heroactionSignal.Dispatch (GameEvent.ATTACK_BOSS, 0);
					});
				 }
                    break;
                case "16104":
                    if (hero.ingot >= 100 && hero.BuyProps(100))
                    {
                        // The end time is set 24 hours ahead. SavePlayerData stores it, and on
                        // load entries whose end time has passed are dropped. The same purchase
                        // updates the global buff that PartnersCommand multiplies into partner
                        // death chance.
                        props.logEndTime[id]=System.DateTime.Now + new System.TimeSpan(24, 0, 0);
                        GlobalProperty.UpdateBuff(id, GeneralProperty.prop_17302, -100);
                    }

                    break;
            }

            
		}
	}
}
