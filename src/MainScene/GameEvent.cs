/*
 * Holds the event keys that signals carry to commands. The strings are compared by value, as when
 * ChallengeBossCommand tests CHALLENGE_BOSS, and each feature has its own enum.
 */
namespace MainScene
{
    public static class GameEvent
    {
        /// <summary>
        /// Each string's value matches its field name. The fields are not readonly, so any code can
        /// reassign them.
        /// </summary>
        public static string UP_BOSS_HP = "UP_BOSS_HP";
        public static string ATTACK_BOSS = "ATTACK_BOSS";
        public static string SPIKE_BOSS = "SPIKE_BOSS";
        public static string REWARD_COPPERS = "REWARD_COPPERS";
        public static string UP_HERO_LEVEL = "UP_HERO_LEVEL";
        public static string CHALLENGE_BOSS = "CHALLENGE_BOSS";
        public static string CHALLENGE_BOSS_FAILURE = "CHALLENGE_BOSS_FAILURE";

        public enum QuakeEvent
        {
            Buy,
            Uplevel,
            AddQuakeBit,
            Refresh,
            None
        }

        public enum OfflineRewardEvent
        {
            GetOk,
            PickUp,
            None
        }
        /// <summary>
        /// BossOnlive is the value DamageCommand sends after a boss dies.
        /// </summary>
        public enum PartnersEvent
        {
            Buy,
            Uplevel,
            Revival,
            BossOnlive,
            Attack,
            Refresh,
            Reset,
            None
        }

        public enum SkillEvent
        {
            Use, Buy, Uplevel, Refresh, None
        }
    }
}
