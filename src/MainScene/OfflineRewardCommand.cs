/*
 * Pays out the offline copper reward that StartCommand computed at load, at a tier chosen by
 * buylevel. Tier 0 is free and pays 1x, tier 1 costs 50 through BuyProps and pays 10x, and tier 2
 * costs 100 and pays 50x. Each successful payout sets StartCommand.OfflineReward to -1 and
 * dispatches GetOk.
 */
using strange.extensions.command.impl;
namespace MainScene
{
    public class OfflineRewardCommand:Command
    {
        [Inject]
        public IHeroModel hero_model{ get; set;}
        [Inject]
        public GameEvent.OfflineRewardEvent evt{ get; set;}

        [Inject]
        public OfflineRewardSignal orsig{ get; set;}

        [Inject]
        public int buylevel{ get; set;}

        public override void Execute()
        {
            if (evt == GameEvent.OfflineRewardEvent.None)
            {
                return;
            }
						
            if (evt == GameEvent.OfflineRewardEvent.PickUp)
            {
                
                // With a stored reward of 200, the three tiers pay 200, 2000 and 10000 copper.
                if (buylevel==0)
                {
                    hero_model.UpCopper(StartCommand.OfflineReward);
                    StartCommand.OfflineReward = -1;
                    orsig.Dispatch(GameEvent.OfflineRewardEvent.GetOk,0);
                }
                if (buylevel == 1&&hero_model.BuyProps(50))
                {
                    hero_model.UpCopper(StartCommand.OfflineReward*10);
                    StartCommand.OfflineReward = -1;
                    orsig.Dispatch(GameEvent.OfflineRewardEvent.GetOk,0);
                }
                if (buylevel == 2&&hero_model.BuyProps(100))
                {
                    hero_model.UpCopper(StartCommand.OfflineReward*50);
                    StartCommand.OfflineReward = -1;
                    orsig.Dispatch(GameEvent.OfflineRewardEvent.GetOk,0);
                }
                
            }

            evt = GameEvent.OfflineRewardEvent.None;
            // -1 matches none of the three tiers, so a reused instance pays nothing until a new
            // value is injected.
            buylevel = -1;
        }
    }
}
