/*
 * Protobuf-net contracts for partner config. A list of partners each holds starting DPS and price,
 * death and crit chances, a crit multiplier, and skills that open at a given partner level and
 * carry a key and value. The ProtoMember tags fix the wire format, so renumbering them breaks
 * existing data.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PartnerConfig
{
    [ProtoContract]
    public class PartnerConfigList
    {
        [ProtoMember(1)]
        public List<PartnerConfig> items = new List<PartnerConfig>();
    }

    [ProtoContract]
    public class PartnerConfig
    {
        [ProtoMember(1)]
        public string id;
        [ProtoMember(2)]
        public string name;
        [ProtoMember(3)]
        public double startDPS;
        [ProtoMember(4)]
        public double startPrice;
        [ProtoMember(5)]
        public float deathChance;//千分比
        [ProtoMember(6)]
        public float critChance;//百分比
        [ProtoMember(7)]
        public float critMagn;
        [ProtoMember(8)]
        public List<PartnerSkill> skills = new List<PartnerSkill>();
    }

    [ProtoContract]
    public class PartnerSkill
    {
        [ProtoMember(1)]
        public string id;
        [ProtoMember(2)]
        public int openLevel;
        [ProtoMember(3)]
        public string key;
        [ProtoMember(4)]
        public float value;
    }
}
