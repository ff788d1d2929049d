/*
 * Protobuf-net contracts for quake config. Each quake has an id, a name, a description, a max
 * level, a price per level as a long (matching HeroModel.BuyQuake's long quake bits) and skills
 * whose props carry a key, a value and a per-level increase. GetQuakInfo shows the id's icon, the
 * name and the description.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace QuakeConfig
{
    [ProtoContract]
    public class QuakeList
    {
        [ProtoMember(1)]
        public List<Quake> items = new List<Quake>();
    }

    [ProtoContract]
    public class Quake
    {
        [ProtoMember(1)]
        public string id;
        [ProtoMember(2)]
        public string name;
        [ProtoMember(3)]
        public string description;
        [ProtoMember(4)]
        public int max_level;
        [ProtoMember(5)]
        public List<long> uplevelPrice = new List<long>();
        [ProtoMember(6)]
        public List<Skill> skill = new List<Skill>();
    }

    [ProtoContract]
    public class Skill
    {
        [ProtoMember(1)]
        public string name;//{n}处填数值
        [ProtoMember(2)]
        public List<Prop> prop = new List<Prop>();
    }

    [ProtoContract]
    public class Prop
    {
        [ProtoMember(1)]
        public string key;
        [ProtoMember(2)]
        public float value;
        [ProtoMember(3)]
        public float upvalue;
    }
}
