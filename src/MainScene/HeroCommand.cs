/*
 * Resolves the hero action named by the injected string. A normal attack may crit, is scaled by
 * global buffs, is sent out as damage and is shown as floating text. A paid strike deals twice the
 * monster's maximum HP. A level-up raises the hero by one or more levels. The action and level
 * count are cleared at the end, so a reused instance starts blank.
 */
using System;
using strange.extensions.command.impl;
using UnityEngine;
namespace MainScene
{
	public class HeroCommand:Command
	{
		[Inject]
		public DamageSignal damageSignal{get;set;}

		[Inject]
		public IHeroModel heromodel{ get; set;}

		[Inject]
		public IMonsterModel mmodel{ get; set;}

		[Inject]
		public string hero_action{ get; set;}

		[Inject]
		public int uplevel{ get; set;}

		public override void Execute ()
		{
			if (hero_action == GameEvent.ATTACK_BOSS) {
                double damage=0;
                // Random.Range with integer bounds yields 0–99. A roll above the buff-scaled crit
                // probability takes the plain branch, so a crit happens only when the roll is at
                // or below that threshold.
                if (UnityEngine.Random.Range(0, 100) > heromodel.critProbability* (1 + GlobalProperty.GetBuff(GeneralProperty.prop_17203)/100))
                {
                    damage=heromodel.damage;
                }
                else
                {
                    // The crit multiplier and a separate crit buff are multiplied into the base
                    // damage.
                    damage = heromodel.damage * heromodel.critdamage * GlobalProperty.GetBuff(GeneralProperty.prop_17204);
                }

                // This buff is applied as a bonus on top of 1, so a buff value of 0.5 raises the
                // damage by half.
                damage*= 1 + GlobalProperty.GetBuff(GeneralProperty.prop_17201);
                damageSignal.Dispatch (damage);

                // The copper bonus and the boom effect both require this buff to exceed 1. The
                // bonus is the monster's reward copper times the buff divided by 100.
                if (GlobalProperty.GetBuff(GeneralProperty.prop_17706)>1)
                {
                    heromodel.UpCopper(mmodel.RewardCopper*(GlobalProperty.GetBuff(GeneralProperty.prop_17706)/100));
                    MonsterView.sBoomEffect();
                }
               
				// Large values use the scientific-notation format. Smaller ones are rounded up to
				// a whole number, so 12.1 is shown as 13.
				if (damage > ConstantValues.SWITCHING_NUMBER_DISPLAY) {
					DamageFloatText.TextInfoHit (0, null, damage.ToString(ConstantValues.SCIENTIFIC_NOTATION) );
				} else {
					DamageFloatText.TextInfoHit (0, null,Math.Ceiling( damage).ToString() );
				}
			}

			if (hero_action == GameEvent.SPIKE_BOSS) {
				// The strike costs 100 through BuyProps, and no damage is dispatched if the
				// purchase fails.
				if (heromodel.BuyProps(100)) {
					damageSignal.Dispatch (mmodel.MaxHP * 2);
				}
			}

			if (hero_action == GameEvent.UP_HERO_LEVEL) {
				// A count of 1 uses the single-level overload and a count above 1 uses the count
				// overload. Zero or a negative count changes nothing.
				if (uplevel == 1) {
					heromodel.Uplevel ();
				}
				if (uplevel > 1) {
					heromodel.Uplevel (uplevel);
				}
			}

			uplevel = 0;
			hero_action = string.Empty;
		}

	}
}
