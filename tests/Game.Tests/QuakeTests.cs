/*
 * Tests quakes, which are bought and upgraded with quakebits, through the Quake panel and the info
 * panels. One test buys a quake and levels it to its maximum, checking prices and texts. The other
 * shows that the buy price rises with the number already owned, and that a quake's buff raises tap
 * damage.
 */
using System.Linq;
using MainScene;
using UnityEngine;
using Xunit;

public class QuakeTests : SceneTest
{
    const string Info = "Main/QuakInfo/Panel/";

    /// <summary>
    /// Resets HP to 100 so one tap's damage can be read as the HP lost.
    /// </summary>
    static double TapDamage()
    {
        Monster.HP = 100;
        Tap();
        return 100 - Monster.HP;
    }

    [Fact]
    public void BuyLevelUpToMaxAndInfo()
    {
        Start();
        Hero.UpQuakebit(2);
        PlayerLoop.Step(0.02f);
        // The first buy costs all 2 quakebits and opens a panel with the new quake's name and
        // description.
        Click("Main/Quake/Buy");
        string id = Hero.quakes.Single();
        QuakeConfig.Quake q = Model<IQuakeModel>().findQuakeById(id);
        Assert.Equal(0, Hero.quakebit);
        Assert.Equal(q.name, Text("Main/GetQuakInfo/Panel/Name"));
        Assert.Equal(q.description, Text("Main/GetQuakInfo/Panel/QuakDic"));
        string row = "Main/Quake/" + id + "/";
        // This is one quakebit short of every upgrade price. It reaches max_level, after which Up
        // gives a non-null result. The one extra quakebit buys a further level, shown as Lv
        // max_level + 1, and the label changes to the max-level text. After that Up refuses even
        // with 10 quakebits.
        Hero.UpQuakebit(q.uplevelPrice.Sum() - 1);
        PlayerLoop.Step(0.02f);
        for (int i = 1; i < q.max_level; i++)
            Click(row + "Up");
        Assert.Equal(q.max_level, Hero.quakeLevel[id]);
        Assert.NotNull(Scene.Click(row + "Up"));
        Hero.UpQuakebit(1);
        PlayerLoop.Step(0.02f);
        Click(row + "Up");
        Assert.Equal(0, Hero.quakebit);
        Assert.Equal("已达到最大等级", Text(row + "Up/Text"));
        Hero.UpQuakebit(10);
        PlayerLoop.Step(0.02f);
        Assert.NotNull(Scene.Click(row + "Up"));
        Click(row + "Icon");
        Assert.Equal("Lv " + (q.max_level + 1), Text(Info + "Level"));
        Assert.Equal(q.name, Text(Info + "Name"));
        Assert.Equal("下一级:\n  已升到最大等级", Text(Info + "NextLevelDic"));
        // Showing level 0 directly renders "Lv 1" with an empty level description.
        QuakInfo.Show(q, 0);
        Assert.Equal("Lv 1", Text(Info + "Level"));
        Assert.Equal(string.Empty, Text(Info + "LevelDic"));
    }

    [Fact]
    public void PriceByNumberOwnedAndBuffChangesTapDamage()
    {
        Start();
        Hero.critProbability = -1000;
        // Without crits a tap does 4.
        Assert.Equal(4.0, TapDamage());
        // The first two buys cost 2 and 4, leaving 5 of 11. The shown price of 6 cannot be paid,
        // and dispatching Buy directly is refused as well.
        Hero.UpQuakebit(11);
        PlayerLoop.Step(0.02f);
        Click("Main/Quake/Buy");
        Click("Main/Quake/Buy");
        Assert.Equal(5, Hero.quakebit);
        Assert.Equal("6", Text("Main/Quake/Buy/Price"));
        Assert.NotNull(Scene.Click("Main/Quake/Buy"));
        Model<QuakeSignal>().Dispatch(GameEvent.QuakeEvent.Buy, "");
        Assert.Equal(2, Hero.quakes.Count);
        Assert.Equal(5, Hero.quakebit);
        Hero.UpQuakebit(101);
        PlayerLoop.Step(0.02f);
        // Paying 6 of 106 leaves 100 and completes quakes 18101 to 18103. A further buy is
        // refused, even through the signal.
        Click("Main/Quake/Buy");
        Assert.Equal(100, Hero.quakebit);
        Assert.Equal(new[] { "18101", "18102", "18103" }, Hero.quakes.OrderBy(x => x));
        Assert.NotNull(Scene.Click("Main/Quake/Buy"));
        Model<QuakeSignal>().Dispatch(GameEvent.QuakeEvent.Buy, "");
        Assert.Equal(100, Hero.quakebit);
        // Quake 18101 at level 1 sets buff 17201 to 2 and raises tap damage from 4 to 6. Its Up
        // then takes it to 8.
        Assert.Equal(2.0, GlobalProperty.GetBuff("18101", "17201"));
        Assert.Equal(6.0, TapDamage());
        Click("Main/Quake/18101/Icon");
        Assert.Equal("Lv 1", Text(Info + "Level"));
        Assert.Equal("点击伤害增加2倍", Text(Info + "LevelDic"));
        Assert.Equal("下一级:\n  点击伤害增加3倍", Text(Info + "NextLevelDic"));
        Click("Main/Quake/18101/Up");
        Assert.Equal(8.0, TapDamage());
    }
}
