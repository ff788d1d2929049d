/*
 * Drives combat through the loaded scene and checks the results in the game state and the UI text.
 * Each test calls Start() first, then acts through taps, button clicks, direct setters or signal
 * dispatches. The checks cover tap damage and crits, monster kills, the boss timer, paying ingots
 * to skip a boss, and hero level-ups. PlayerLoop.Step and Run advance time, so timers run and the
 * UI picks up model changes.
 */
using System.Linq;
using MainScene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : SceneTest
{
    /// <summary>
    /// Places the monster at checkpoint 10 of the given stage with 1 HP, so the next tap kills that
    /// stage's boss.
    /// </summary>
    static void Boss(int stage)
    {
        Monster.SyncServerData(new ServerMonsterModel { BigCheckpoint = stage, SmallCheckpoint = 10, HP = 1 });
    }

    [Fact]
    public void TapsHitWithCritsAndKill()
    {
        Start();
        // A probability of 100 forces a crit and -1000 rules one out. The crit hit is 8, so HP
        // falls from 10 to 2. The plain hit of 4 then kills the monster, which pays 2 copper and
        // spawns checkpoint 2 at full 10 HP.
        Hero.critProbability = 100;
        Tap();
        Assert.Equal("2/10", Text("Main/Monster/HP"));
        Hero.critProbability = -1000;
        Tap();
        string[] hits = GameObject.Find("Main/FloatText").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        Assert.Contains("8", hits);
        Assert.Contains("4", hits);
        Assert.Equal(2, Hero.copper);
        Assert.Equal("2/10", Text("Main/Monster/SmallCheckpoint"));
        Assert.Equal("10/10", Text("Main/Monster/HP"));
    }

    [Fact]
    public void BossEndsStageWithMaskAndQuakeBitsPast60()
    {
        Start();
        // Checkpoint 10 is the boss of stage 1, with 50 HP. Killing it pays 10 copper, resets the
        // small checkpoint to 1 and shows stage "2" on the mask, which is hidden again after 4
        // seconds.
        Monster.SmallCheckpoint = 10;
        Assert.True(Monster.isBOSS);
        Assert.Equal(50, Monster.MaxHP);
        Monster.HP = 1;
        Tap();
        Assert.Equal(10, Hero.copper);
        Assert.Equal(1, Monster.SmallCheckpoint);
        Assert.Equal("2", Text("Main/BigCheckpoint/Mask/Stage"));
        PlayerLoop.Run(4);
        Assert.False(Shown("Main/BigCheckpoint/Mask"));
        // Seven boss kills, from stage 59 through 65, end on stage 66 but give a single quakebit
        // in total.
        for (int stage = 59; stage <= 65; stage++)
        {
            Boss(stage);
            Tap();
        }
        Assert.Equal(66, Monster.BigCheckpoint);
        Assert.Equal(1, Hero.quakebit);
    }

    [Fact]
    public void BossFailureBringsBackLastMonsterUntilChallenged()
    {
        Start();
        Monster.SmallCheckpoint = 10;
        // One frame shows the 30-second boss timer. After 31 seconds the boss has failed and the
        // monster drops back to checkpoint 9, and killing it keeps the game at 9. The boss returns
        // only when Challenge is clicked, with its full 50 HP.
        PlayerLoop.Step(0.02f);
        Assert.Equal("30", Text("Main/Monster/BossTime"));
        Assert.False(Shown("Main/Monster/Challenge"));
        PlayerLoop.Run(31);
        Assert.Equal(9, Monster.SmallCheckpoint);
        Monster.HP = 1;
        Tap();
        Assert.Equal(9, Monster.SmallCheckpoint);
        Click("Main/Monster/Challenge");
        Assert.True(Monster.isBOSS);
        Assert.Equal(50, Monster.HP);
        Assert.False(Shown("Main/Monster/Challenge"));
    }

    [Fact]
    public void SpikeBossNeedsIngots()
    {
        Start();
        Monster.SmallCheckpoint = 10;
        // With no ingots the click changes nothing, so the boss keeps 50 HP. With 100 ingots the
        // click spends all of them and skips to stage 2.
        Click("Main/Monster/Spike");
        Assert.Equal(50, Monster.HP);
        Hero.AddIngot(100);
        Click("Main/Monster/Spike");
        Assert.Equal(0, Hero.ingot);
        Assert.Equal(2, Monster.BigCheckpoint);
    }

    [Fact]
    public void HeroLevelUpWhenCopperCovers()
    {
        Start();
        Assert.Equal("5", Text("Main/UpdateHero/UpLevel/Price"));
        foreach (int n in new[] { 1, 10, 100 })
        {
            int level = Hero.level;
            // Gives exactly the copper for n levels, then steps one frame so the buttons see the
            // new balance before the click.
            Hero.UpCopper(Hero.multiUpMoney(n));
            PlayerLoop.Step(0.02f);
            Click(n == 1 ? "Main/UpdateHero/UpLevel" : "Main/UpdateHero/Mult" + n + "/Btn");
            Assert.Equal(level + n, Hero.level);
        }
        // No copper is left at this point, and all three buttons give a non-null click result, the
        // same check used later for purchases that cannot be paid.
        foreach (string b in new[] { "UpLevel", "Mult10/Btn", "Mult100/Btn" })
            Assert.NotNull(Scene.Click("Main/UpdateHero/" + b));
        // The level was 1 + 1 + 10 + 100 = 112 before this dispatch and is still 112 after it, so
        // the signal also refuses a level-up that cannot be paid for.
        Model<HeroActionSignal>().Dispatch(GameEvent.UP_HERO_LEVEL, 1);
        Assert.Equal(112, Hero.level);
    }
}
