/*
 * Keeps the player's partners, one Partners object per config id, built from the PartnerConfig
 * list that the constructor reads once. Add and SyncServerData create entries, and each Refresh
 * pushes into GlobalProperty the buffs of the skills a partner's level has opened. Reset removes
 * those buffs by id before dropping the partners. Partners derives damage and prices from its
 * config's start values and its current level, while ServerPartnersModel only carries saved values
 * that SyncServerData copies back in.
 */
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

    //伙伴管理
    public class PartnersModel : IPartnersModel
    {
        /// <summary>
        /// A partner's pos is its config's index in this list, so reordering the list changes pos
        /// for partners created afterwards.
        /// </summary>
        List<PartnerConfig.PartnerConfig> configs;
        /// <summary>
        /// Keyed by config id, so each id holds at most one partner.
        /// </summary>
        Dictionary<string, Partners> partners = new Dictionary<string, Partners>();

        public PartnersModel()
        {
            configs = ReadProtoBuffConfig.ReadDataConfig<PartnerConfig.PartnerConfigList>("PartnerConfig").items;
        }

        public void Add(string id, int resetlevel, int level)
        {
            // Add expects id to exist in configs, because the new partner reads its config's id in
            // the constructor.
            PartnerConfig.PartnerConfig pc = GetPartnerConfigById(id);
            // Assigning by key replaces a partner already stored under this id, and the
            // replacement takes its level from the arguments.
            partners[id] = new Partners(pc, configs.IndexOf(pc), resetlevel, level);
            // Applies the skills already open at the starting level, so a partner added at level
            // 10 gets every skill with openLevel up to 10 at once.
            partners[id].Refresh();
        }

        public void Reset()
        {
            // Buffs are removed by partner id while the keys still exist; clearing first would
            // leave them in GlobalProperty.
            foreach (string id in partners.Keys)
                GlobalProperty.CleanBindIdBuff(id);
            partners.Clear();
        }

        public void SyncServerData(IPartners pm)
        {
            // A partner missing locally is first built from the saved id and levels, then the
            // saved state is copied over it.
            if (!partners.ContainsKey(pm.id))
                Add(pm.id, pm.resetlevel, pm.level);
            partners[pm.id].SyncServerData(pm);
        }

        public IPartners GetPlayerPartner(string id)
        {
            return partners.ContainsKey(id) ? partners[id] : null;
        }

        public ReadOnlyCollection<IPartners> GetPlayerPartnerList()
        {
            // Copies the values into a new list on each call, so a later Add or Reset doesn't
            // change a list already handed out; order follows the dictionary's enumeration.
            return new List<IPartners>(partners.Values).AsReadOnly();
        }

        public List<PartnerConfig.PartnerConfig> GetPartnerPriceList()
        {
            // Returns the live list, not a copy; changing it also changes what Add and
            // GetPartnerConfigById find.
            return configs;
        }

        public PartnerConfig.PartnerConfig GetPartnerConfigById(string id)
        {
            // Returns the first config with an equal id, or the default value when none matches.
            return configs.Find(c => c.id == id);
        }
    }

    //伙伴
    public class Partners : IPartners
    {
        PartnerConfig.PartnerConfig config;

        public string id { get; private set; }
        public int level { get; private set; }
        public int resetlevel { get; private set; }
        public int pos { get; private set; }
        public bool isDeath { get; private set; }
        public double DeathTime { get; private set; }
        public Hashtable openSkillId { get; private set; }

        // Damage grows 10% a level from startDPS, the level price 12% a level from startPrice; a
        // boss takes the same base damage (the commands add the boss buffs).
        public double damage { get { return config.startDPS * System.Math.Pow(1.1, level - 1); } }
        public double damage_Boss { get { return damage; } }
        /// <summary>
        /// One level ahead of damage: with startDPS 100 at level 3, damage is 121 and next_damage
        /// is 133.1.
        /// </summary>
        public double next_damage { get { return config.startDPS * System.Math.Pow(1.1, level); } }
        public double upmoney { get { return LevelPrice(level); } }

        public Partners(PartnerConfig.PartnerConfig pc, int pos, int resetlevel, int level)
        {
            config = pc;
            id = pc.id;
            this.pos = pos;
            this.resetlevel = resetlevel;
            this.level = level;
            openSkillId = new Hashtable();
        }

        double LevelPrice(int lv)
        {
            // upmoney prices the current level, so startPrice 10 at level 1 gives 11.2.
            return config.startPrice * System.Math.Pow(1.12, lv);
        }

        // The sum of the next i level prices.
        public double multiUpMoney(int i)
        {
            double sum = 0;
            // With startPrice 10 at level 1 and i = 2, the sum is 11.2 + 12.544 = 23.744; an i of
            // zero or less returns 0.
            for (int k = 0; k < i; k++)
                sum += LevelPrice(level + k);
            return sum;
        }

        public void setDeath()
        {
            isDeath = true;
            // Recorded as seconds elapsed since ConstantValues.origin, measured from the local
            // DateTime.Now.
            DeathTime = (System.DateTime.Now - ConstantValues.origin).TotalSeconds;
        }

        // 1000 s to wait and 10 ingots, so the price is 0 when the wait is over.
        public double ReviveTime()
        {
            return 1000;
        }

        public double RevivePrice()
        {
            return 10;
        }

        public void Revive()
        {
            // Only the flag is cleared; DeathTime keeps the last death's value.
            isDeath = false;
        }

        public void Refresh()
        {
            foreach (PartnerConfig.PartnerSkill s in config.skills)
            {
                // Every skill at or below the current level is applied again on each call; entries
                // are only added or overwritten here, never removed.
                if (s.openLevel <= level)
                {
                    openSkillId[s.id] = s;
                    GlobalProperty.UpdateBuff(id, s.key, s.value);
                }
            }
        }

        public void UpLevel()
        {
            UpLevel(1);
        }

        public void UpLevel(int level)
        {
            // The parameter shadows the property, so the stored level grows by the argument: level
            // 5 with UpLevel(3) becomes 8, and then any skills reached are opened.
            this.level += level;
            Refresh();
        }

        public void SyncServerData(IPartners ps)
        {
            // Only level, resetlevel, isDeath and DeathTime are copied; id, pos and config stay as
            // built.
            level = ps.level;
            resetlevel = ps.resetlevel;
            isDeath = ps.isDeath;
            DeathTime = ps.DeathTime;
            Refresh();
        }
    }

    //存档数据的载体
    public class ServerPartnersModel : IPartners
    {
        /// <summary>
        /// These settable properties carry saved values, and Partners.SyncServerData reads only
        /// level, resetlevel, isDeath and DeathTime from them; the methods below do nothing or
        /// return 0.
        /// </summary>
        public string id { get; set; }
        public int level { get; set; }
        public int resetlevel { get; set; }
        public double damage { get; set; }
        public double damage_Boss { get; set; }
        public double next_damage { get; set; }
        public double upmoney { get; set; }
        public int pos { get; set; }
        public bool isDeath { get; set; }
        public double DeathTime { get; set; }
        public Hashtable openSkillId { get; set; }

        public void setDeath() { }
        public double multiUpMoney(int i) { return 0; }
        public double ReviveTime() { return 0; }
        public double RevivePrice() { return 0; }
        public void Revive() { }
        public void Refresh() { }
        public void UpLevel() { }
        public void UpLevel(int level) { }
        public void SyncServerData(IPartners ps) { }
    }
}
