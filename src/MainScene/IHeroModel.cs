using System.Collections.Generic;

namespace MainScene
{ 
    //主角模型接口
    public interface IHeroModel
    {
        int level { get; }//人物等级 
        double damage { get; }//伤害
        double next_damage { get; }//下一级伤害
        double upmoney { get; }//升级费用
        int critProbability { get; set; }//暴击概率
        float critdamage { get; set; }//爆表
        double copper { get; }//铜钱
        long ingot { get; }//元宝
        long integration{get;}//积分
        long quakebit { get; }//震元
        HashSet<string> alivePartners { get; set; }//存活的伙伴
        HashSet<string> deathPartners { get; set; }//死亡的伙伴
        HashSet<string> openPartners { get; set; }//开启的伙伴
        HashSet<string> quakes { get; set; }//买了的震卦ID
        Dictionary<string,int> skillLevel { get;}//技能等级
        Dictionary<string, int> quakeLevel {get;}//震卦等级

        /// <summary>
        /// 主角升级
        /// </summary>
        void Uplevel();
        /// <summary>
        /// 主角升级
        /// </summary>
        void Uplevel(int level);
        /// <summary>
        /// 技能升级
        /// </summary>
        void UpSkillLevel(string id);
        /// <summary>
        /// 多级主角升级所需费用
        /// </summary>
        double multiUpMoney(int i);        
        /// <summary>
        /// 升级所需铜钱
        /// </summary>
        void UpCopper(double cop);
        /// <summary>
        /// 升级所需震元
        /// </summary>
        void UpQuakebit(long bit);
        /// <summary>
        /// 购买升级等级所需铜钱
        /// </summary>
        bool Buy(double cop);
        /// <summary>
        /// 购买震卦所需震元
        /// </summary>
        bool BuyQuake(long bit);
        /// <summary>
        /// 购买道具所需元宝
        /// </summary>
        bool BuyProps(long ig);
        /// <summary>
        /// 刷新伙伴
        /// </summary>
        void FlashPartners(IPartners pr);
        /// <summary>
        /// 增加元宝
        /// </summary>
        void AddIngot(long num);
        /// <summary>
        /// 重置等级
        /// </summary>
        void ResetLevel(int Checkpoint);

        void SyncServerData(IHeroModel hm);
    }
}
