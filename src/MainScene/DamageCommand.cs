/*
 * Applies one damage value to the current monster. A lethal hit grants a copper reward scaled by a
 * global buff and advances the small checkpoint. On reaching a new big checkpoint it may add a
 * quakebit and it switches scenes. Every run ends by dispatching UPBossHPSignal.
 */
using strange.extensions.command.impl;
using UnityEngine;
using strange.extensions.signal.impl;

namespace MainScene
{
    public class DamageCommand : Command
    {
        [Inject]
        public IHeroModel hmodel { get; set; }

        [Inject]
        public IMonsterModel model { get; set; }

        [Inject]
        public double damage { get; set; }

        [Inject]
        public UPBossHPSignal upbossHPSignal { get; set; }

        [Inject]
        public PartnerSignal partnerSignal { get; set; }

        [Inject]
        public RewardSignal rewardSignal { get; set; }

        [Inject]
        public SwitchScenesSignal switchScenesSignal { get; set; }


        /// <summary>
        /// Holds the last big checkpoint seen. A 0 means it hasn't been read yet, so it is filled
        /// from the model first.
        /// </summary>
        private int logBigCheckpoint;

        public override void Execute()
        {
            if (logBigCheckpoint == 0)
            {
                logBigCheckpoint = model.BigCheckpoint;
            }

            // A hit that would bring HP to zero or below counts as a kill, and HP isn't reduced
            // here.
            if (model.HP - damage > 0)
            {
                model.HP -= damage;
            }
            else
            {
                if (model.isBOSS)
                {
                    // Boss kills and normal kills scale the copper reward by different buff keys;
                    // with no buff stored the factor is 1.
                    rewardSignal.Dispatch(GameEvent.REWARD_COPPERS, model.RewardCopper * GlobalProperty.GetBuff(GeneralProperty.prop_17104));
                }
                else {
                    rewardSignal.Dispatch(GameEvent.REWARD_COPPERS, model.RewardCopper * GlobalProperty.GetBuff(GeneralProperty.prop_17103));
                }
                // isBOSS is saved before SmallCheckpoint changes, because advancing the checkpoint
                // can change what the model reports.
                bool boss = model.isBOSS;
                model.SmallCheckpoint += 1;
                if (model.BigCheckpoint > logBigCheckpoint)
                {

                    // Past QUAKEBIT_REWARD_CHECKPOINT, every fifth big checkpoint grants one
                    // quakebit. With a threshold of 10, checkpoints 15 and 20 qualify, but 10 and
                    // 12 do not.
                    if (model.BigCheckpoint > ConstantValues.QUAKEBIT_REWARD_CHECKPOINT && (model.BigCheckpoint - ConstantValues.QUAKEBIT_REWARD_CHECKPOINT) % 5 == 0)
                    {
                        hmodel.UpQuakebit(1L);
                    }

                    switchScenesSignal.Dispatch(false);
                    // Saving the new value stops the scene switch and the quakebit from repeating
                    // for the same big checkpoint.
                    logBigCheckpoint = model.BigCheckpoint;
                }
                if (boss) {
                    // Partners are told about the boss kill with an empty id and an amount of
                    // zero.
                    partnerSignal.Dispatch(GameEvent.PartnersEvent.BossOnlive, string.Empty, 0);
                }
            }
            damage = 0;
            upbossHPSignal.Dispatch();
        }
    }
}
