/*
 * Exercises partner 15101 through its UI row, its info panel, the attack signal and server syncs.
 * The tests check recruiting and level pricing, damage from crits, bosses and levels, and death
 * after a boss kill. They also cover revives paid in ingots, where the price depends on how long
 * the partner has been dead, and prop 16104, which prevents the death. Buff sets buffs under the
 * source "test", and the 17306 value of -1000 or 1000 decides whether a crit happens.
 */
using System;
using MainScene;
using UnityEngine;
using Xunit;

public class PartnerTests : SceneTest
{
    const string Row = "Main/PartnersUI/15101/";

    /// <summary>
    /// Looked up again on each access, so it reflects the model after a sync replaces the data.
    /// </summary>
    static IPartners P { get { return Model<IPartnersModel>().GetPlayerPartner("15101"); } }

    static void Buff(string key, double v)
    {
        GlobalProperty.UpdateBuff("test", key, v);
    }

    /// <summary>
    /// Waits 0.6 seconds after adding copper so the row updates its Buy button before the click.
    /// </summary>
    void Recruit()
    {
        Start();
        Hero.UpCopper(1000);
        PlayerLoop.Run(0.6f);
        Click(Row + "Buy");
    }

    static void KillBoss()
    {
        Monster.ChallengeBoss();
        Monster.HP = 1;
        Tap();
    }

    [Fact]
    public void RecruitAttackLevelUpAndInfo()
    {
        Start();
        Click(Row + "Icon");
        Assert.Equal("剑客", Text("Main/PartnerInfo/Panel/Name"));
        Assert.Equal("Lv 0", Text("Main/PartnerInfo/Panel/Level"));
        // Before recruiting, the panel shows level 0 and lists two skills, unlocked at levels 5
        // and 10.
        Assert.Equal("Lv 5 17303 2\nLv 10 17305 1.5\n", Text("Main/PartnerInfo/Panel/Skills"));
        Hero.UpCopper(1000);
        PlayerLoop.Run(0.6f);
        // Recruiting costs 10 copper. Within 1.6 seconds the partner hits for 3 and takes the
        // monster from 10 to 7 HP. Level 2 costs 10 × 1.12 = 11.2.
        Click(Row + "Buy");
        Assert.Equal(990.0, Hero.copper);
        Buff("17306", -1000);
        PlayerLoop.Run(1.6f);
        Assert.Equal(7.0, Monster.HP);
        Click(Row + "Buy");
        Assert.Equal(2, P.level);
        Assert.Equal(990 - 10 * 1.12, Hero.copper, 6);
        // Mult10 appears only after a third buy, and it then takes the level from 3 to 13, which
        // ticks both skills as unlocked.
        Assert.False(Shown(Row + "Mult10"));
        Click(Row + "Buy");
        Assert.True(Shown(Row + "Mult10"));
        Assert.False(Shown(Row + "Mult100"));
        Click(Row + "Mult10/Btn");
        Assert.Equal(13, P.level);
        Click(Row + "Icon");
        Assert.Equal("Lv 13", Text("Main/PartnerInfo/Panel/Level"));
        Assert.Equal("Lv 5 17303 2 √\nLv 10 17305 1.5 √\n", Text("Main/PartnerInfo/Panel/Skills"));
    }

    [Fact]
    public void AttackDamageCritAndBossBranches()
    {
        Start();
        Model<IPartnersModel>().Add("15101", 1, 1);
        GlobalProperty.UpdateBuff("15101", "17307", 4);
        Func<double, double> hit = crit =>
        {
            Buff("17306", crit);
            Monster.HP = 1000;
            Model<PartnerSignal>().Dispatch(GameEvent.PartnersEvent.Attack, "15101", 0);
            return 1000 - Monster.HP;
        };
        // A plain hit does 3 and a crit doubles it to 6, and the boss multiplies both by 4. Four
        // more levels take the partner to level 5, giving 3 × 1.1^4 × 2 × 4, where the factor 2 is
        // the value listed for the Lv 5 skill.
        Assert.Equal(3.0, hit(-1000));
        Assert.Equal(6.0, hit(1000));
        Monster.ChallengeBoss();
        Assert.Equal(12.0, hit(-1000));
        Assert.Equal(24.0, hit(1000));
        P.UpLevel(4);
        Assert.Equal(3 * Math.Pow(1.1, 4) * 2 * 4, hit(-1000), 6);
    }

    [Fact]
    public void BossKillDeathReviveForIngotsAndProp16104()
    {
        Recruit();
        // A buff of 100 for 17302 makes the boss kill leave the partner dead.
        Buff("17302", 100);
        KillBoss();
        Assert.True(P.isDeath);
        Assert.Contains("15101", Hero.deathPartners);
        PlayerLoop.Run(0.6f);
        // Just after death the revive costs 10 ingots, and the Buy icon switches to the ingot
        // sprite. Clicking without ingots gives a non-null result.
        Assert.Equal("10", Text(Row + "Buy/Text"));
        PartnerUI ui = GameObject.Find("Main/PartnersUI/15101").GetComponent<PartnerUI>();
        Assert.Same(ui.MoneyIcon_ingot, ui.MoneyIcon.sprite);
        Assert.NotNull(Scene.Click(Row + "Buy"));
        // Syncing a death time 1500 seconds earlier makes the revive free, shown as "0". After 350
        // seconds the price is 7, so 107 ingots leave 100.
        Model<IPartnersModel>().SyncServerData(new ServerPartnersModel { id = "15101", level = 1, resetlevel = 1, isDeath = true, DeathTime = P.DeathTime - 1500 });
        PlayerLoop.Run(0.6f);
        Assert.Equal("0", Text(Row + "Buy/Text"));
        Click(Row + "Buy");
        Assert.False(P.isDeath);
        KillBoss();
        Model<IPartnersModel>().SyncServerData(new ServerPartnersModel { id = "15101", level = 1, resetlevel = 1, isDeath = true, DeathTime = P.DeathTime - 350 });
        PlayerLoop.Run(0.6f);
        Assert.Equal("7", Text(Row + "Buy/Text"));
        Hero.AddIngot(107);
        PlayerLoop.Run(0.6f);
        Click(Row + "Buy");
        Assert.False(P.isDeath);
        Assert.Contains("15101", Hero.alivePartners);
        Assert.Equal(100, Hero.ingot);
        // Prop 16104, confirmed in the second dialog, spends the last 100 ingots, and with it the
        // next boss kill leaves the partner alive.
        Click("Main/Props/16104/Buy");
        Click("Main/TwoStepsIdentified/Panel/Yes");
        KillBoss();
        Assert.False(P.isDeath);
        Assert.Equal(0, Hero.ingot);
    }
}
