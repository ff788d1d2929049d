/*
 * Tracks when each hero skill was last used and turns that into readiness, remaining effect time
 * and buffs set in GlobalProperty. The constructor loads the skill configs and lists their ids in
 * config order. Times come from DateTime.Now, so cooldowns and effects run on the wall clock,
 * including time away between runs once use times are synced back. ServerHeroSkillStatusModel is a
 * property bag on the same interface whose methods do nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MainScene
{
    //主角技能状态
    public class HeroSkillStatusModel : IHeroSkillStatusModel
    {
        List<HeroSkillsConfig.Skill> configs;
        /// <summary>
        /// Skill ids in config order, exposed read-only through AllSkillId.
        /// </summary>
        List<string> ids = new List<string>();

        public Dictionary<string, DateTime> LogTime { get; private set; }
        public Dictionary<string, DateTime> UseTime { get; private set; }

        public HeroSkillStatusModel()
        {
            configs = ReadProtoBuffConfig.ReadDataConfig<HeroSkillsConfig.SkillList>("HeroSkillsConfig").items;
            foreach (HeroSkillsConfig.Skill s in configs)
                ids.Add(s.id);
            LogTime = new Dictionary<string, DateTime>();
            UseTime = new Dictionary<string, DateTime>();
        }

        public ReadOnlyCollection<string> AllSkillId { get { return ids.AsReadOnly(); } }

        public HeroSkillsConfig.Skill getSkillConfig(string id)
        {
            // Returns null for an unknown id, so getValue, Refresh, SkillReady and
            // RemainingEffectiveTime throw NullReferenceException on it.
            return configs.Find(s => s.id == id);
        }

        // value at level 1, plus upvalue for each level above it.
        public float getValue(string id, int level)
        {
            HeroSkillsConfig.Skill s = getSkillConfig(id);
            // For example, value 10 and upvalue 2 at level 3 give 10 + 2 * 2 = 14.
            return s.value + s.upvalue * (level - 1);
        }

        public void Refresh(string id, int level)
        {
            string key = getSkillConfig(id).key;
            // The buff is set only while the effect lasts and the skill has a key. A skill that
            // was never used (-1), has expired or has no key gets the buff bound to its id
            // cleared.
            if (RemainingEffectiveTime(id) > 0 && !string.IsNullOrEmpty(key))
                GlobalProperty.UpdateBuff(id, key, getValue(id, level));
            else
                GlobalProperty.CleanBindIdBuff(id);
        }

        // The cooldown counts from the use, so it includes the effect.
        public bool SkillReady(string id)
        {
            // A never-used skill is ready. With a cooldown of 60, a use 30 s ago is not ready; at
            // 60 s it is.
            return !UseTime.ContainsKey(id) || (DateTime.Now - UseTime[id]).TotalSeconds >= getSkillConfig(id).cooldown;
        }

        public double RemainingEffectiveTime(string id)
        {
            if (!UseTime.ContainsKey(id))
                return -1;
            // With a duration of 10, a use 4 s ago leaves 6; the result turns negative once the
            // effect ends.
            return getSkillConfig(id).duration - (DateTime.Now - UseTime[id]).TotalSeconds;
        }

        public void UseSkill(string id)
        {
            // A use while cooling down is ignored and keeps the old time.
            if (SkillReady(id))
                UseTime[id] = DateTime.Now;
        }

        public void Reset()
        {
            // Clears the buff of every used skill before forgetting all uses, which leaves every
            // skill ready.
            foreach (string id in UseTime.Keys)
                GlobalProperty.CleanBindIdBuff(id);
            UseTime.Clear();
        }

        public void SyncServerData(IHeroSkillStatusModel hm)
        {
            // This merges: entries from hm overwrite matching ids, and other ids keep their times.
            foreach (KeyValuePair<string, DateTime> u in hm.UseTime)
                UseTime[u.Key] = u.Value;
        }
    }

    //存档数据的载体
    public class ServerHeroSkillStatusModel : IHeroSkillStatusModel
    {
        public ReadOnlyCollection<string> AllSkillId { get; set; }
        public Dictionary<string, DateTime> LogTime { get; set; }
        public Dictionary<string, DateTime> UseTime { get; set; }

        public HeroSkillsConfig.Skill getSkillConfig(string id) { return null; }
        public float getValue(string id, int level) { return 0; }
        public void Refresh(string id, int level) { }
        public bool SkillReady(string id) { return false; }
        public double RemainingEffectiveTime(string id) { return -1; }
        public void UseSkill(string id) { }
        public void Reset() { }
        public void SyncServerData(IHeroSkillStatusModel hm) { }
    }
}
