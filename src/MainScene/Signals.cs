/*
 * Strange signal types for the main scene; their type parameters fix what each dispatch carries,
 * e.g. PartnerSignal carries an event, a partner id and a count.
 */
using strange.extensions.signal.impl;

namespace MainScene
{
    public class StartSignal : Signal { }
    public class DamageSignal : Signal<double> { }
    public class RewardSignal : Signal<string, double> { }
    /// <summary>
    /// A GameEvent name and an int: the level count for UP_HERO_LEVEL, and 0 for the attack
    /// dispatches here.
    /// </summary>
    public class HeroActionSignal : Signal<string, int> { }
    public class PartnerSignal : Signal<GameEvent.PartnersEvent, string, int> { }
    public class ChallengeBossSignal : Signal<string> { }
    public class QuakeSignal : Signal<GameEvent.QuakeEvent, string> { }
    public class HeroSkillSignal : Signal<GameEvent.SkillEvent, string> { }
    public class PropsSignal : Signal<string> { }
    public class OfflineRewardSignal : Signal<GameEvent.OfflineRewardEvent, int> { }
    public class UPBossHPSignal : Signal { }
    /// <summary>
    /// The bool is the reset flag, which listeners read to skip or add work.
    /// </summary>
    public class SwitchScenesSignal : Signal<bool> { }
}
