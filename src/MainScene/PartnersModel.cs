using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MainScene
{
    //伙伴管理类
    public interface IPartnersModel
    {
        void Add(string id, int resetlevel, int level);//添加伙伴
        void Reset();
        void SyncServerData(IPartners pm);
        IPartners GetPlayerPartner(string id);//和玩家交流
        ReadOnlyCollection<IPartners> GetPlayerPartnerList();//和玩家交流
        List<PartnerConfig.PartnerConfig> GetPartnerPriceList();//和UI交流
        PartnerConfig.PartnerConfig GetPartnerConfigById(string id);//和System交流
    }

    //独立的伙伴类接口
    public interface IPartners
    {
        string id { get; }
        int level { get; }
        int resetlevel { get; }
        double damage { get; }
        double damage_Boss { get; }
        double next_damage { get; }
        double upmoney { get; }
        int pos { get; }
        bool isDeath { get; }
        double DeathTime { get; }
        System.Collections.Hashtable openSkillId { get; }
        void setDeath();
        double multiUpMoney(int i);
        double ReviveTime();
        double RevivePrice();
        void Revive();
        void Refresh();
        void UpLevel();
        void UpLevel(int level);
        void SyncServerData(IPartners ps);
    }
}
