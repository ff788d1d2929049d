/*
 * Keeps each prop's end time by id; a prop is active while its end time is in the future. The
 * dictionary is static and replaced by each constructor, so all instances share the latest one.
 * SyncServerData merges saved end times, then re-applies or clears the 16104 buff. ServerPropsMode
 * only carries save data.
 */
using System;
using System.Collections.Generic;

namespace MainScene
{
    //道具模型
    public class PropsMode : IPropsMode
    {
        // The same dictionary as logEndTime, read by PropsUI.
        public static Dictionary<string, DateTime> slogEndTime;

        public PropsMode()
        {
            // Each new PropsMode replaces the shared dictionary, dropping earlier entries.
            slogEndTime = new Dictionary<string, DateTime>();
        }

        public Dictionary<string, DateTime> logEndTime { get { return slogEndTime; } }

        public bool PropsStatus(string id)
        {
            // Compared with local time; an end time equal to now already counts as expired.
            return logEndTime.ContainsKey(id) && logEndTime[id] > DateTime.Now;
        }

        public void SyncServerData(IPropsMode hm)
        {
            // Saved entries overwrite the same ids; ids missing from the save keep their current
            // values.
            foreach (KeyValuePair<string, DateTime> e in hm.logEndTime)
                logEndTime[e.Key] = e.Value;
            // A running 16104 keeps partners from dying, as PropsCommand set it.
            if (PropsStatus("16104"))
                GlobalProperty.UpdateBuff("16104", GeneralProperty.prop_17302, -100);
            else
                GlobalProperty.CleanBindIdBuff("16104");
        }
    }

    //存档数据的载体
    public class ServerPropsMode : IPropsMode
    {
        public Dictionary<string, DateTime> logEndTime { get; private set; }

        public ServerPropsMode()
        {
            logEndTime = new Dictionary<string, DateTime>();
        }

        /// <summary>
        /// Always false; this type only carries data.
        /// </summary>
        public bool PropsStatus(string id) { return false; }
        public void SyncServerData(IPropsMode hm) { }
    }
}
