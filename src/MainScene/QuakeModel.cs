/*
 * Loads the quake config once at construction, exposes the ids and count, prices the next
 * purchase, and Refresh writes each skill prop of a quake as a buff under the quake's id, scaled
 * by level.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MainScene
{
    //震卦模型
    public class QuakeModel : IQuakeModel
    {
        List<QuakeConfig.Quake> configs;
        List<string> ids = new List<string>();

        public QuakeModel()
        {
            configs = ReadProtoBuffConfig.ReadDataConfig<QuakeConfig.QuakeList>("QuakeConfig").items;
            foreach (QuakeConfig.Quake q in configs)
                ids.Add(q.id);
        }

        public int QuakeNum { get { return configs.Count; } }

        public ReadOnlyCollection<string> AllQuake { get { return ids.AsReadOnly(); } }

        // The n-th quake bought costs 2 * n quake bits.
        public long getNextPrice(int num)
        {
            // num is the count already owned: 0 owned costs 2, 3 owned costs 8.
            return 2 * (num + 1);
        }

        public QuakeConfig.Quake findQuakeById(string id)
        {
            // Returns null for an id not in the config.
            return configs.Find(q => q.id == id);
        }

        public void Refresh(string id, int level)
        {
            foreach (QuakeConfig.Skill s in findQuakeById(id).skill)
            {
                // Level 1 gives the base value and each level adds upvalue, e.g. value 5, upvalue
                // 2, level 4 gives 11.
                foreach (QuakeConfig.Prop p in s.prop)
                    GlobalProperty.UpdateBuff(id, p.key, p.value + p.upvalue * (level - 1));
            }
        }
    }
}
