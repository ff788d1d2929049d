/*
 * When the event string is the copper-reward event, the injected amount is added to the hero and
 * the same amount is handed to ShowGetCopperText. Any other event does nothing.
 */
using strange.extensions.command.impl;
namespace MainScene
{
	public class RewardCommand:Command
	{
        [Inject]
        public IHeroModel heromodel{ get; set;}

        [Inject]
        public string  event_type{ get; set;}

        [Inject]
        public double reward{ get; set;}

        public override void Execute()
        {
            if(event_type==GameEvent.REWARD_COPPERS)
            {
                heromodel.UpCopper(reward);

                ShowGetCopperText.getCopper=reward;
            }
        }
	}
}
