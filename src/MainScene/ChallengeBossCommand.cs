/*
 * Handles the boss challenge signal. Depending on the injected event string, it tells the monster
 * model to start a boss challenge or to record a failure, and then dispatches UPBossHPSignal.
 */
using strange.extensions.command.impl;

namespace MainScene
{
    public class ChallengeBossCommand : Command
    {
        [Inject]
        public IMonsterModel model { get; set; }

        [Inject]
        public ChallengeBossSignal challengeBossSignal { get; set; }

        [Inject]
        public UPBossHPSignal upbossHPSignal { get; set; }

        [Inject]
        public string event_str { get; set; }

        public override void Execute()
        {
            // Any other event string does nothing and dispatches nothing.
            if (event_str == GameEvent.CHALLENGE_BOSS)
            {
                model.ChallengeBoss();
                upbossHPSignal.Dispatch();
            }
            if (event_str == GameEvent.CHALLENGE_BOSS_FAILURE)
            {
                model.ChallengeBossFailure();
                upbossHPSignal.Dispatch();
            }
        }

    }
}
