/*
 * Tests skill purchase, levelling, effects and cooldowns. Buy rebuilds the scene, turns off crits,
 * adds copper and buys the first level. Ago moves a skill's last use into the past in the status
 * model, so effects and cooldowns can be skipped without waiting. TapDamage measures one tap
 * against a monster reset to 100 HP.
 */
using System;
using MainScene;
using UnityEngine;
using Xunit;

public class SkillTests : SceneTest
{
    void Buy(string id, double copper)
    {
        Start();
        Hero.critProbability = -1000;
        Hero.UpCopper(copper);
        // Running 0.6 seconds lets the scene react to the new copper before the Up click.
        PlayerLoop.Run(0.6f);
        Click("Main/Skills/" + id + "/Up");
    }

    static void Ago(string id, int seconds)
    {
        Model<IHeroSkillStatusModel>().UseTime[id] = DateTime.Now.AddSeconds(-seconds);
        PlayerLoop.Run(0.6f);
    }

    static double TapDamage()
    {
        Monster.HP = 100;
        Tap();
        return 100 - Monster.HP;
    }

    [Fact]
    public void BuyLevelUpUseAndCooldown()
    {
        const string row = "Main/Skills/14101/";
        // 930 copper: the first level costs 30, and the four upgrades below cost the other 900.
        Buy("14101", 930);
        Assert.Equal(900.0, Hero.copper);
        for (int i = 0; i < 4; i++)
            Click(row + "Up");
        Assert.Equal(0.0, Hero.copper);
        Assert.Equal("5", Text(row + "Level"));
        Assert.Equal("Max", Text(row + "Up/Price"));
        Hero.UpCopper(1000);
        PlayerLoop.Run(0.6f);
        // At level 5, Up is refused, so Scene.Click is expected to return something rather than
        // null.
        Assert.NotNull(Scene.Click(row + "Up"));
        Assert.Equal(4.0, TapDamage());
        Click(row + "Use");
        // The active skill raises one tap from 4 to 16 damage for 10 seconds. Its cooldown ends 20
        // seconds after use, which gives "CD 9s" at 11 seconds and a fresh use at 21.
        Assert.Equal(16.0, TapDamage());
        Assert.Equal("10s", Text(row + "Time"));
        Assert.NotNull(Scene.Click(row + "Use"));
        Ago("14101", 11);
        Assert.Equal(4.0, TapDamage());
        Assert.Equal("CD 9s", Text(row + "Time"));
        Assert.NotNull(Scene.Click(row + "Use"));
        Ago("14101", 21);
        Click(row + "Use");
        Assert.Equal(16.0, TapDamage());
    }

    [Fact]
    public void GhostAttacksUntilTheEffectEnds()
    {
        Buy("14102", 50);
        Hero.critProbability = -1000;
        Click("Main/Skills/14102/Use");
        Assert.True(Shown("Main/Ghost/GhostHero"));
        Monster.HP = 100;
        PlayerLoop.Run(2);
        // Two seconds of ghost attacks take 12 to 20 HP.
        Assert.InRange(Monster.HP, 80, 88);
        Ago("14102", 11);
        // HP is read after Ago's own 0.6-second run, so only the next two seconds must leave it
        // unchanged.
        double hp = Monster.HP;
        PlayerLoop.Run(2);
        Assert.Equal(hp, Monster.HP);
        Assert.False(Shown("Main/Ghost/GhostHero"));
    }

    [Fact]
    public void ResetGrantsQuakeBitsAndStartsOver()
    {
        Buy("14107", 10000);
        Hero.Uplevel(20);
        Click("Main/PartnersUI/15101/Buy");
        Monster.SmallCheckpoint = 11;
        Monster.SmallCheckpoint = 11;
        Click("Main/Skills/14107/Use");
        Assert.Equal("2", Text("Main/ResetLevelUI/Panel/LevelReward"));
        Assert.Equal("1", Text("Main/ResetLevelUI/Panel/PartnersReward"));
        // The level, partner and checkpoint rewards of 2, 1 and 3 add up to the 6 quake bits
        // checked after the reset.
        Assert.Equal("3", Text("Main/ResetLevelUI/Panel/CheckpointReward"));
        Click("Main/ResetLevelUI/Panel/Use");
        Assert.False(Shown("Main/ResetLevelUI/Panel"));
        Assert.Equal(1, Hero.level);
        Assert.Equal(0.0, Hero.copper);
        Assert.Equal(6, Hero.quakebit);
        Assert.Empty(Hero.openPartners);
        Assert.Null(Model<IPartnersModel>().GetPlayerPartner("15101"));
        Assert.Equal(1, Monster.BigCheckpoint);
        Assert.Equal(1, Monster.SmallCheckpoint);
    }
}
