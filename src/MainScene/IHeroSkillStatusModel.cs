/*
 * Declares the skill state a hero exposes: every skill id, per-id timestamps in LogTime and
 * UseTime, config and value lookup by id and level, readiness and remaining-time checks, use,
 * reset, and copying state from another instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MainScene
{
    public interface IHeroSkillStatusModel
    {
        ReadOnlyCollection<string> AllSkillId { get; }//接口：全部的技能ID
        Dictionary<string, DateTime> LogTime { get;}
        Dictionary<string, DateTime> UseTime { get; }
        HeroSkillsConfig.Skill getSkillConfig(string id);//接口：获取技能配置
        float getValue(string id, int level);//接口：获取技能值
        void Refresh(string id, int level);//刷新技能
        bool SkillReady(string id);//技能是否准备好
        double RemainingEffectiveTime(string id);//得到这个技能的剩余时间
        void UseSkill(string id);//使用技能
        void Reset();//重置技能
        void SyncServerData(IHeroSkillStatusModel hm);//同步数据
    }
}
