/*
 * Runs the shop and payment UI end to end: each test builds the scene, adds currency through the
 * hero model, clicks by object path and checks models, labels and button states. Buy walks through
 * the two-step confirmation dialog. Log captures console output so SDK calls can be matched as
 * text. Offline rebuilds the scene with a preset offline reward for each payout case.
 */
using System;
using System.IO;
using MainScene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : SceneTest
{
    static Button Btn(string id)
    {
        return GameObject.Find("Main/Props/" + id + "/Buy").GetComponent<Button>();
    }

    static void Buy(string id, string answer = "Yes")
    {
        Click("Main/Props/" + id + "/Buy");
        Assert.True(Shown("Main/TwoStepsIdentified/Panel"));
        Click("Main/TwoStepsIdentified/Panel/" + answer);
        Assert.False(Shown("Main/TwoStepsIdentified/Panel"));
    }

    /// <summary>
    /// Console.Out is restored in finally, so a failing action cannot leave later output
    /// redirected.
    /// </summary>
    static string Log(Action a)
    {
        TextWriter old = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        try { a(); } finally { Console.SetOut(old); }
        return w.ToString();
    }

    [Fact]
    public void PropsAskThenPayCopperAndHalveHP()
    {
        Start();
        foreach (string id in new[] { "16101", "16102", "16103", "16104" })
            Assert.False(Btn(id).interactable);
        Hero.AddIngot(200);
        // One step runs before the buttons are used, so the UI state follows the new ingot total.
        PlayerLoop.Step(0.02f);
        // Answering No closes the dialog without charging: ingots stay at 200 and copper at 0.
        Buy("16101", "No");
        Assert.Equal(200, Hero.ingot);
        Assert.Equal(0, Hero.copper);
        Buy("16101");
        Assert.Equal(100, Hero.ingot);
        // The copper granted must equal the row's Number label once rounded.
        Assert.Equal(Text("Main/Props/16101/Number"), Math.Round(Hero.copper).ToString());
        Buy("16102");
        // The monster starts at 10 HP, so 16102 halves it to 5 and then stays unavailable.
        Assert.Equal(5, Monster.HP);
        Assert.False(Btn("16102").interactable);
    }

    [Fact]
    public void GhostPropAttacksFor120Seconds()
    {
        Start();
        // A large negative crit chance stops crits, so damage is predictable.
        Hero.critProbability = -1000;
        Hero.AddIngot(200);
        PlayerLoop.Step(0.02f);
        Buy("16103");
        Assert.Equal(6, Monster.HP);
        // 帧计时把每次攻击算两遍帧时间, 实际约 60-80 秒就结束
        PlayerLoop.Run(55, 0.1f);
        Assert.True(Hero.copper > 0);
        Assert.False(Btn("16103").interactable);
        Assert.True(Btn("16101").interactable);
        // 55 + 66 = 121 seconds in all, past the 120-second effect, so 16103 can be bought again.
        PlayerLoop.Run(66, 0.1f);
        Assert.True(Btn("16103").interactable);
    }

    [Fact]
    public void NoDeathPropLasts24HoursWithCountdown()
    {
        Start();
        Hero.AddIngot(200);
        PlayerLoop.Step(0.02f);
        Buy("16104");
        Assert.Equal(-100, GlobalProperty.GetBuff("17302"));
        Assert.False(Btn("16104").interactable);
        Assert.StartsWith("23:59:", Text("Main/Props/16104/Buy/Text"));
        // Moving the end time one second into the past lets the next step treat the effect as
        // expired.
        Model<IPropsMode>().logEndTime["16104"] = DateTime.Now.AddSeconds(-1);
        PlayerLoop.Step(0.02f);
        Assert.True(Btn("16104").interactable);
        Assert.Equal("购 买", Text("Main/Props/16104/Buy/Text"));
    }

    string Offline(long ingots, string get)
    {
        // Set before Start, so the built scene opens the offline reward panel showing 100.
        StartCommand.OfflineReward = 100;
        Start();
        Assert.Equal("100", Text("Main/OfflineReward/Panel/Reward"));
        Hero.AddIngot(ingots);
        Click("Main/OfflineReward/Panel/" + get);
        // Returned as "copper ingot panelShown", so each case is a single string compare.
        return Hero.copper + " " + Hero.ingot + " " + Shown("Main/OfflineReward/Panel");
    }

    [Fact]
    public void OfflineRewardPaysByIngots()
    {
        Start();
        Assert.False(Shown("Main/OfflineReward/Panel"));
        // Traced from the cases: Get1 pays 100 for free; Get10 needs 50 ingots, spends all 50 here
        // and pays 1000; Get50 needs 100 and pays 5000. Being one ingot short changes nothing and
        // leaves the panel open.
        Assert.Equal("100 0 False", Offline(0, "Get1"));
        Assert.Equal("0 49 True", Offline(49, "Get10"));
        Assert.Equal("1000 0 False", Offline(50, "Get10"));
        Assert.Equal("0 99 True", Offline(99, "Get50"));
        Assert.Equal("5000 0 False", Offline(100, "Get50"));
    }

    [Fact]
    public void RandomRewardPaysAMultipleOfTheMonsterReward()
    {
        Start();
        string p = "Main/RandomReward/Reward";
        Assert.False(Shown(p));
        // Polls in 0.1-second runs for at most 60 seconds; if the reward never appears, the Click
        // below fails.
        for (int i = 0; i < 600 && !Shown(p); i++)
            PlayerLoop.Run(0.1f);
        Click(p);
        Assert.False(Shown(p));
        // The copper gained divided by the monster's copper reward must be a whole number from 2
        // to 5.
        double m = Hero.copper / Monster.RewardCopper;
        Assert.True(m >= 2 && m <= 5 && m == Math.Floor(m), m.ToString());
    }

    [Fact]
    public void BuyReachesTheSDKAndOnlyBuyOkGrants()
    {
        Start();
        string log = Log(() => { Click("Main/SDK/Shop/2802"); Click("Main/FirstRecharge/Panel/Buy"); });
        Assert.Contains("CallPay(2802, 100元宝, 100)", log);
        Assert.Contains("CallPay(2801, 首充礼包, 1000)", log);
        // Clicking only calls the SDK; nothing is granted until BuyOk arrives.
        Assert.Equal("0 0 0", Hero.ingot + " " + Hero.copper + " " + Hero.quakebit);
        SDKCallProxy proxy = GameObject.Find("Main/SDK").GetComponent<SDKCallProxy>();
        proxy.BuyOk("2802");
        Assert.Equal(100, Hero.ingot);
        proxy.BuyOk("2801");
        proxy.BuyOk("2801");
        // After one 2802 and two 2801 confirmations, the totals are 100 + 1000 ingots, 200000
        // copper and 100 quake bits.
        Assert.Equal("1100 200000 100", Hero.ingot + " " + Hero.copper + " " + Hero.quakebit);
        Assert.False(Shown("Main/FirstRecharge/Panel"));
        Assert.True(Shown("Main/FirstRecharge/Success"));
    }

    [Fact]
    public void AudioToggleMutesAndKeepsTheChoice()
    {
        // The stored music value of 3 comes back whenever sound is turned on again.
        PlayerPrefs.SetInt("music", 3);
        Start();
        AudioSource bgm = GameObject.Find("Main/Audio/BGM").GetComponent<AudioSource>();
        Assert.Equal(1, bgm.volume);
        Click("Main/Audio/Music");
        Assert.Equal("0 1", bgm.volume + " " + PlayerPrefs.GetInt("music"));
        Click("Main/Audio/Music");
        Assert.Equal("1 3", bgm.volume + " " + PlayerPrefs.GetInt("music"));
        GameObject.Find("Main/SDK").SendMessage("MusicEnabled", "0");
        // MusicEnabled with "0" writes 1 to both music and sound, and the rebuilt scene below
        // starts both audio sources at volume 0; "1" later writes 0 to both.
        Assert.Equal("1 1", PlayerPrefs.GetInt("music") + " " + PlayerPrefs.GetInt("sound"));
        Start();
        bgm = GameObject.Find("Main/Audio/BGM").GetComponent<AudioSource>();
        Assert.Equal(0, bgm.volume);
        Assert.Equal(0, GameObject.Find("Main/Audio/HitSound").GetComponent<AudioSource>().volume);
        Click("Main/Audio/Music");
        Assert.Equal("1 3", bgm.volume + " " + PlayerPrefs.GetInt("music"));
        GameObject.Find("Main/SDK").SendMessage("MusicEnabled", "1");
        Assert.Equal("0 0", PlayerPrefs.GetInt("music") + " " + PlayerPrefs.GetInt("sound"));
    }

    [Fact]
    public void SDKCallsReachTheLogAndQuitSaves()
    {
        Start();
        bool quit = false;
        Action q = () => quit = true;
        // Subscribed only around the clicks and removed afterwards, so the handler does not
        // outlive this test.
        Application.quitting += q;
        string log = Log(() =>
        {
            Click("Main/SDK/MoreGame");
            Click("Main/SDK/About");
            Click("Main/SetUserName/Panel/Input");
            Click("Main/SDK/Quit");
        });
        Application.quitting -= q;
        Assert.Contains("MainActivity.MoreGame()", log);
        Assert.Contains("MainActivity.OpenUrl(https://example.org/about)", log);
        Assert.Contains("MainActivity.ShowInputName()", log);
        Assert.True(quit);
        // The save lands in the temporary directory set as persistentDataPath.
        Assert.True(File.Exists(Path.Combine(dir, "data.db")));
    }
}
