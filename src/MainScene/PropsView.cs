/*
 * Hands every prop widget the hero and monster models and routes its purchase callback to
 * PropsSignal with the prop id.
 */
using strange.extensions.mediation.impl;

namespace MainScene
{
    public class PropsView : View
    {
        public PropsUI[] Props;
    }

    public class PropsMediator : Mediator
    {
        [Inject]
        public PropsView view { get; set; }
        [Inject]
        public IHeroModel hero { get; set; }
        [Inject]
        public IMonsterModel monster { get; set; }
        [Inject]
        public PropsSignal propsSignal { get; set; }

        public override void OnRegister()
        {
            foreach (PropsUI p in view.Props)
            {
                p.Init(hero, monster);
                // No signal listener is added here, so there is nothing to remove.
                p.buy_call_back = id => propsSignal.Dispatch(id);
            }
        }
    }
}
