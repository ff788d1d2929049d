/*
 * Protobuf-net contracts for the hero skill config, which HeroSkillStatusModel reads by the name
 * "HeroSkillsConfig". Each skill holds per-level prices, a value with a per-level increase, an
 * optional buff key, and a duration and cooldown.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace HeroSkillsConfig
{
    [ProtoContract]
    public class SkillList
    {
        /// <summary>
        /// The ProtoMember numbers are the wire tags; changing them breaks reading existing data.
        /// </summary>
        [ProtoMember(1)]
        public List<Skill> items = new List<Skill>();
    }

    [ProtoContract]
    public class Skill
    {
        [ProtoMember(1)]
        public string id;
        [ProtoMember(2)]
        public List<double> price = new List<double>();//每级价格(铜钱)
        [ProtoMember(3)]
        public float value;
        [ProtoMember(4)]
        public float upvalue;
        [ProtoMember(5)]
        public string key;//buff key,没有buff时为空
        [ProtoMember(6)]
        public float duration;//秒
        [ProtoMember(7)]
        public float cooldown;//秒
    }
}
