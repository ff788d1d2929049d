/*
 * Keeps numeric buffs grouped by a binding id, along with a flat total for each buff key across
 * all ids. Every change made through UpdateBuff or either CleanBindIdBuff overload rebuilds the
 * totals with Refresh, so GetBuff(key) always reflects the current per-id values. Both lookups
 * return 1 when nothing is stored, which fits their use as multipliers in DamageCommand.
 */
using System.Collections.Generic;

public static class GlobalProperty
{
    /// <summary>
    /// The outer key is the binding id and the inner key is the buff name.
    /// </summary>
    static Dictionary<string, Dictionary<string, double>> buffinfo;
    /// <summary>
    /// Holds the totals for each key across all ids; only Refresh writes to it.
    /// </summary>
    static Dictionary<string, double> buff;
    static GlobalProperty()
    {
        buffinfo = new Dictionary<string, Dictionary<string, double>>();
        buff = new Dictionary<string, double>();
    }

    /// <summary>
    /// 清除指定绑定Buff
    /// </summary>
    /// <param name="id"></param>
    public static void CleanBindIdBuff(string id)
    {
        if (buffinfo.ContainsKey(id))
        {
            buffinfo.Remove(id);
        }
        Refresh();
    }

    /// <summary>
    /// 清除指定Key绑定Buff
    /// </summary>
    /// <param name="id"></param>
    /// <param name="key"></param>
    public static void CleanBindIdBuff(string id,string key)
    {
        if (buffinfo.ContainsKey(id))
        {
            // Removing a missing key does nothing, and the id entry stays even if it becomes
            // empty.
            buffinfo[id].Remove(key);
        }
        Refresh();
    }

    /// <summary>
    /// 更新buff
    /// </summary>
    /// <param name="id"></param>
    /// <param name="key"></param>
    /// <param name="val"></param>
    public static void UpdateBuff(string id, string key, double val)
    {
        if (buffinfo.ContainsKey(id))
        {
            // Writing to an existing id and key replaces the earlier value rather than adding to
            // it.
            buffinfo[id][key] = val;
        }
        else {
            buffinfo[id] = new Dictionary<string, double>();
            buffinfo[id][key] = val;
        }
        Refresh();
    }

    /// <summary>
    /// 刷新buff
    /// </summary>
    private static void Refresh()
    {
        // Rebuilds the totals from scratch: if id A holds atk = 0.5 and id B holds atk = 1.2, the
        // total for atk becomes 1.7.
        buff.Clear();
        foreach (Dictionary<string, double> b in buffinfo.Values)
        {
            foreach (KeyValuePair<string, double> a in b)
            {
                if (buff.ContainsKey(a.Key))
                {
                    buff[a.Key] += a.Value;
                }
                else {
                    buff[a.Key] = a.Value;
                }
            }
        }
    }

    /// <summary>
    /// 获取Buff属性
    /// </summary>
    /// <param name="key"></param>
    public static double GetBuff(string key)
    {
        if (buff.ContainsKey(key))
        {
            return buff[key];
        }
        // The default of 1 applies only to keys no id holds. A key held by a single id at 0.5
        // returns 0.5, not 1.5.
        return 1;
    }

    /// <summary>
    /// 获取Buff属性
    /// </summary>
    /// <param name="id"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static double GetBuff(string id, string key)
    {
        if (buffinfo.ContainsKey(id))
        {
            if (buffinfo[id].ContainsKey(key))
            {
                return buffinfo[id][key];
            }
        }
        return 1;
    }
}
