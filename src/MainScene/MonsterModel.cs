/*
 * Holds the monster's progress: a stage (BigCheckpoint) and a step within it from 1 to 10, where
 * 10 is the boss, with HP and copper reward derived from both. Setting SmallCheckpoint applies
 * wrapping and the boss-failure clamp, then refills HP; ChallengeBoss, ChallengeBossFailure and
 * ResetLevel all work through that setter. SyncServerData writes the backing field directly so
 * saved HP survives. ServerMonsterModel is a plain holder for save data whose methods do nothing.
 */
using System;

namespace MainScene
{
    //怪物模型
    public class MonsterModel : IMonsterModel
    {
        /// <summary>
        /// Backing field for SmallCheckpoint; SyncServerData writes it directly to skip the setter.
        /// </summary>
        int small;

        public int id { get; set; }
        public int MaxSmallCheckpoint { get { return 10; } }
        public int BigCheckpoint { get; private set; }
        public double HP { get; set; }
        public bool challengeBossFailure { get; private set; }
        public bool isBOSS { get { return small == MaxSmallCheckpoint; } }

        // HP and copper grow 1.5 times a stage, 10 HP and 2 copper at stage 1; a boss has 5 times both.
        public double MaxHP { get { return 10 * Math.Pow(1.5, BigCheckpoint - 1) * (isBOSS ? 5 : 1); } }
        /// <summary>
        /// Example: a stage 3 boss gives 2 * 1.5^2 * 5 = 22.5 copper, and MaxHP is 10 * 2.25 * 5 =
        /// 112.5.
        /// </summary>
        public double RewardCopper { get { return 2 * Math.Pow(1.5, BigCheckpoint - 1) * (isBOSS ? 5 : 1); } }

        public MonsterModel()
        {
            ResetLevel();
        }

        // Each new value brings a new monster with full HP; past the boss comes the next stage, and
        // after a boss failure the last normal monster comes again.
        public int SmallCheckpoint
        {
            get { return small; }
            set
            {
                small = value;
                // After a failure the boss step cannot be reached: the value is held at 9 until
                // ChallengeBoss clears the flag.
                if (small >= MaxSmallCheckpoint && challengeBossFailure)
                {
                    small = MaxSmallCheckpoint - 1;
                }
                // A value past 10, such as 11 after the boss, wraps to 1 and raises the stage,
                // capped at MAX_Checkpoint.
                if (small > MaxSmallCheckpoint)
                {
                    small = 1;
                    BigCheckpoint = Math.Min(BigCheckpoint + 1, ConstantValues.MAX_Checkpoint);
                }
                // HP is refilled after both adjustments so MaxHP uses the final step and stage.
                HP = MaxHP;
            }
        }

        public void ChallengeBoss()
        {
            // The flag is cleared before the setter runs; otherwise the setter would push the
            // value back to 9.
            challengeBossFailure = false;
            SmallCheckpoint = MaxSmallCheckpoint;
        }

        public void ChallengeBossFailure()
        {
            challengeBossFailure = true;
            SmallCheckpoint = MaxSmallCheckpoint - 1;
        }

        public void ResetLevel()
        {
            challengeBossFailure = false;
            // The stage is set before the step so the HP refill uses stage 1.
            BigCheckpoint = 1;
            SmallCheckpoint = 1;
        }

        public void SyncServerData(IMonsterModel mm)
        {
            id = mm.id;
            BigCheckpoint = mm.BigCheckpoint;
            // Writing the field and then HP skips the setter's wrapping and refill, keeping the
            // saved HP.
            small = mm.SmallCheckpoint;
            challengeBossFailure = mm.challengeBossFailure;
            HP = mm.HP;
        }
    }

    //存档数据的载体
    public class ServerMonsterModel : IMonsterModel
    {
        public int id { get; set; }
        public int MaxSmallCheckpoint { get; set; }
        public int SmallCheckpoint { get; set; }
        public int BigCheckpoint { get; set; }
        public double HP { get; set; }
        public double MaxHP { get; set; }
        public bool isBOSS { get; set; }
        public bool challengeBossFailure { get; set; }
        public double RewardCopper { get; set; }

        public void ChallengeBoss() { }
        public void ChallengeBossFailure() { }
        public void ResetLevel() { }
        public void SyncServerData(IMonsterModel mm) { }
    }
}
