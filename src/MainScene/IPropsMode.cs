/*
 * Declares per-id end times, a per-id status check, and copying from another instance.
 */
using System;
using System.Collections.Generic;

namespace MainScene
{
    public interface IPropsMode
    {
        Dictionary<string, DateTime> logEndTime { get; }
        bool PropsStatus(string id);
        void SyncServerData(IPropsMode hm);
    }
}
