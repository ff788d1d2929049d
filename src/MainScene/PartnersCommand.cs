/*
 * Handles partner events for the partner named by id. Living partners may die at random during a
 * boss. A dead partner can be revived for a price that falls with the time since death. A partner
 * attack rolls for a crit and applies boss-specific buffs. New partners can be bought, and levels
 * can be raised by one or more. hero_model keeps the open, alive and dead id sets, while
 * partners_model holds each partner's config and state. A non-empty id ends with a Refresh
 * dispatch, which this command returns on immediately, and all injected fields are then reset.
 */
using System;
using strange.extensions.command.impl;
using UnityEngine;
namespace MainScene
{
    public class PartnersCommand:Command
    {
        [Inject]
        public DamageSignal damage_signal{ get; set;}
        [Inject]
        public PartnerSignal partner_signal{ get; set;}
        [Inject]
        public IHeroModel hero_model{ get; set;}
        [Inject]
        public IMonsterModel monster_model{ get; set;}
        [Inject]
        public IPartnersModel partners_model{ get; set;}
        [Inject]
        public GameEvent.PartnersEvent pe{ get; set;}
        [Inject]
        public string id{ get; set;}
        [Inject]
        public int uplevel{ get; set;}

        public override void Execute()
        {
            if(pe== GameEvent.PartnersEvent.Refresh)
            {
                return;
            }

            if(pe==GameEvent.PartnersEvent.BossOnlive)
            {
                // The loop works on a copy of the alive ids, so it can remove ids from
                // alivePartners without changing the collection it is enumerating.
                string[] ids=new string[hero_model.alivePartners.Count];
                hero_model.alivePartners.CopyTo(ids);
                foreach(var pid in ids)
                {
                    //全局下常驻buff影响死亡几率
                    if (UnityEngine.Random.Range(0, 1000)< partners_model.GetPartnerConfigById(pid).deathChance*GlobalProperty.GetBuff (GeneralProperty.prop_17302))
                    {
                        // This is reached when a 0–999 roll falls below deathChance times the
                        // buff. A deathChance of 5 with a buff of 1 gives a 5 in 1000 chance. A
                        // partner that dies is marked dead and its id moves from the alive set to
                        // the dead set.
                        partners_model.GetPlayerPartner (pid).setDeath ();
                        hero_model.deathPartners.Add (pid);
                        hero_model.alivePartners.Remove (pid);
                    }
                }	
            }
				
            if (pe == GameEvent.PartnersEvent.Revival)
            {
			
                // The seconds since death are measured from ConstantValues.origin, the same epoch
                // in which DeathTime is saved and loaded.
                double elapsedTime=(System.DateTime.Now-ConstantValues.origin).TotalSeconds-partners_model.GetPlayerPartner(id).DeathTime;
                // Dividing by 100 and flooring takes one unit off the price for each full 100
                // seconds. A partner dead for 350 seconds with a base price of 10 costs 7.
                elapsedTime/=100;
                elapsedTime=Math.Floor(elapsedTime);

                // A discount larger than the base price makes the revive free.
                int price=Math.Max(0,(int)(partners_model.GetPlayerPartner(id).RevivePrice()-elapsedTime));

                if (hero_model.BuyProps(price)) {
                    partners_model.GetPlayerPartner (id).Revive ();
                    // After a revival, every open partner is passed to FlashPartners.
                    foreach(var oid in hero_model.openPartners)
                    {
                        hero_model.FlashPartners(partners_model.GetPlayerPartner(oid));
                    }
                }


            }

			

            if (pe == GameEvent.PartnersEvent.Attack)
            {
                PartnerConfig.PartnerConfig config=partners_model.GetPartnerConfigById(id);
                IPartners p=partners_model.GetPlayerPartner(id);

                double damage=0;

                // A 0–99 roll above critChance times two global buffs takes the plain branch. In
                // both branches, a boss target uses damage_Boss with this partner's boss buff, and
                // any other target uses plain damage.
                if (UnityEngine.Random.Range(0, 100) >config.critChance*GlobalProperty.GetBuff(GeneralProperty.prop_17306)*GlobalProperty.GetBuff(GeneralProperty.prop_17602))
                {
                    if (monster_model.isBOSS)
                    {
                        damage = p.damage_Boss*GlobalProperty.GetBuff(id,GeneralProperty.prop_17307)*GlobalProperty.GetBuff(GeneralProperty.prop_17601);
                    }
                    else
                    {
                        damage = p.damage*GlobalProperty.GetBuff(GeneralProperty.prop_17601);
                    }
                }
                else
                {
                    // The crit branch also multiplies in critMagn and this partner's crit buff.
                    if (monster_model.isBOSS)
                    {
                        damage = p.damage_Boss * config.critMagn*GlobalProperty.GetBuff(id,GeneralProperty.prop_17305) *GlobalProperty.GetBuff(id,GeneralProperty.prop_17307)*GlobalProperty.GetBuff(GeneralProperty.prop_17603);
                    }
                    else
                    {
                        damage = p.damage * config.critMagn*GlobalProperty.GetBuff(id,GeneralProperty.prop_17305) *GlobalProperty.GetBuff(GeneralProperty.prop_17603);
                    }
                }
                // This partner's buff is applied after all four branches.
                damage*=GlobalProperty.GetBuff(id,GeneralProperty.prop_17303);
                damage_signal.Dispatch(damage);
            }

            if (pe == GameEvent.PartnersEvent.Buy)
            {
                // Buying costs startPrice. On success the partner is added to partners_model and
                // to the open and alive sets, which BossOnlive and SavePlayerData both read.
                if (hero_model.Buy (partners_model.GetPartnerConfigById (id).startPrice))
                {
                    partners_model.Add (id, 1, 1);
				
                    hero_model.openPartners.Add (id);
                    hero_model.alivePartners.Add (id);

                }
            }
            if (pe == GameEvent.PartnersEvent.Uplevel)
            {
                // One level costs upmoney and several levels cost multiUpMoney(uplevel), each
                // scaled by this partner's buff. The level is raised only if Buy succeeds, and an
                // uplevel of 0 does nothing.
                if (uplevel == 1&&hero_model.Buy (partners_model.GetPlayerPartner (id).upmoney*GlobalProperty.GetBuff(id,GeneralProperty.prop_17308)))
                {
                    partners_model.GetPlayerPartner (id).UpLevel (uplevel);
                }

                if (uplevel > 1&&hero_model.Buy (partners_model.GetPlayerPartner (id).multiUpMoney(uplevel)*GlobalProperty.GetBuff(id,GeneralProperty.prop_17308)))
                {
                    partners_model.GetPlayerPartner (id).UpLevel (uplevel);
                }
            }

            if (id != string.Empty)
            {
                partner_signal.Dispatch(GameEvent.PartnersEvent.Refresh ,id, 0);
            }

            // The injected fields are cleared so a reused instance starts from None.
            uplevel = 0;
            id = string.Empty;
            pe = GameEvent.PartnersEvent.None;
        }
    }
}
