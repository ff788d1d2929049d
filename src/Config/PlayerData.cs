/*
 * Protobuf-net contracts for the save. They hold the totals, per-partner, per-skill, per-quake and
 * prop entries, the monster and checkpoints at exit, and identity fields. Each collection is a
 * list of entries that pair an id with its values, which is how the models' id-keyed sets and
 * dictionaries take form on the wire. The ProtoMember tags fix the wire format, so renumbering
 * them breaks older saves.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PlayerData
{
    //存档
    [ProtoContract]
    public class PlayerData
    {
        [ProtoMember(1)]
        public double exitTime;
        [ProtoMember(2)]
        public int level;
        [ProtoMember(3)]
        public double copper;
        /// <summary>
        /// Copper is a double and ingots and quake bits are longs, matching the types of
        /// HeroModel's counters.
        /// </summary>
        [ProtoMember(4)]
        public long ingot;
        [ProtoMember(5)]
        public long quakeBit;
        [ProtoMember(6)]
        public List<Partners> partners = new List<Partners>();
        [ProtoMember(7)]
        public List<SkillLevel> skillLevel = new List<SkillLevel>();
        [ProtoMember(8)]
        public List<QuakeLevel> quakeLevel = new List<QuakeLevel>();
        [ProtoMember(9)]
        public List<Props> props = new List<Props>();
        [ProtoMember(10)]
        public int monsterID;
        [ProtoMember(11)]
        public int exitMiniCP;
        [ProtoMember(12)]
        public int exitBigCP;
        [ProtoMember(13)]
        public string version;
        [ProtoMember(14)]
        public string name;
        [ProtoMember(15)]
        public string s_id;
        [ProtoMember(16)]
        public bool first;
    }

    [ProtoContract]
    public class Partners
    {
        [ProtoMember(1)]
        public string id;
        [ProtoMember(2)]
        public int level;
        [ProtoMember(3)]
        public int resetLevel;
        /// <summary>
        /// isDeath splits partners the way HeroModel keeps separate alive and death sets.
        /// </summary>
        [ProtoMember(4)]
        public bool isDeath;
        [ProtoMember(5)]
        public double deathTime;
    }

    [ProtoContract]
    public class SkillLevel
    {
        [ProtoMember(1)]
        public string id;
        [ProtoMember(2)]
        public int level;
        /// <summary>
        /// useTime is an int here, while HeroSkillStatusModel keeps use times as DateTime.
        /// </summary>
        [ProtoMember(3)]
        public int useTime;
    }

    [ProtoContract]
    public class QuakeLevel
    {
        [ProtoMember(1)]
        public string id;
        [ProtoMember(2)]
        public int level;
    }

    [ProtoContract]
    public class Props
    {
        [ProtoMember(1)]
        public string id;
        [ProtoMember(2)]
        public int endTime;
    }
}
