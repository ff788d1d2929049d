/*
 * Builds the main scene in code. A hidden "Prefabs" root holds templates, and an inactive "Main"
 * root receives the SDK components, the dialog windows, the models' root and the views, with
 * buttons wired by persistent listeners. Main is switched on only at the end, once every field is
 * filled. Tap, Click and Show let the host and tests drive the scene and read it by object path.
 * The helpers find or create children along slash paths, so naming the same path twice yields the
 * same object and component.
 */
using System;
using System.Collections.Generic;
using MainScene;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// 宿主的一部分：按 Unity 场景的样子搭出主场景，连好按钮；示例和测试用同一个场景
public static class Scene
{
    /// <summary>
    /// Set by Build; Prefab places templates under it, so Prefab cannot be called before Build.
    /// </summary>
    static GameObject prefabs;

    public static GameObject Build()
    {
        prefabs = new GameObject("Prefabs");
        // Templates under an inactive root have activeInHierarchy false, so Show skips them.
        prefabs.SetActive(false);
        GameObject main = new GameObject("Main");
        // Unity runs Awake only when an object becomes active, so keeping Main off while it is
        // filled lets components wake with their fields already set.
        main.SetActive(false);

        GameObject sdk = Child(main, "SDK");
        SDKInterfaceCall sic = sdk.AddComponent<SDKInterfaceCall>();
        sic.audio_type = new[] { "music", "sound" };
        SDKCallProxy proxy = sdk.AddComponent<SDKCallProxy>();
        AboutInfo about = sdk.AddComponent<AboutInfo>();
        sdk.AddComponent<UserNameProxy>();
        sdk.AddComponent<SaveDataOnExit>();
        On(Btn(sdk, "MoreGame", "More games"), proxy, c => c.MoreGame());
        On(Btn(sdk, "About", "About"), about, c => c.openUrl("https://example.org/about"));
        On(Btn(sdk, "Quit", "Quit"), sic, c => c.GameQuit());
        // Every price id gets a shop button except "2801", which gets its buy button in the
        // FirstRecharge window below.
        foreach (string id in SDKCallProxy.buydes.Keys)
        {
            if (id != "2801")
            {
                // A local copy pins the id that each lambda buys.
                string bid = id;
                On(Btn(sdk, "Shop/" + id, SDKCallProxy.buydes[id]), proxy, c => c.Buy(bid));
            }
        }

        // 对话框先建，StartCommand 运行时它们的静态入口已在
        GameObject dlg = Window(main, "SetUserName");
        SetUserName sun = dlg.AddComponent<SetUserName>();
        sun.Name = Label(dlg, "Panel/Name");
        sun.flotText = Label(dlg, "Panel/Placeholder", "Tap Input to enter a name");
        On(Btn(dlg, "Panel/Input", "Input"), proxy, c => c.ShowInputName());
        On(Btn(dlg, "Panel/OK", "OK"), sun, c => c.UpdateUsetName());
        // Btn finds the Button already at Panel/OK and adds no label, so OK gets a second
        // listener: it runs UpdateUsetName, then hides the window.
        On(Btn(dlg, "Panel/OK"), dlg.GetComponent<WindowManager>(), c => c.SwitchToHide());

        dlg = Window(main, "ResetLevelUI");
        ResetLevelUI rl = dlg.AddComponent<ResetLevelUI>();
        rl.ShowLevelReward = Label(dlg, "Panel/LevelReward");
        rl.ShowPartnersReward = Label(dlg, "Panel/PartnersReward");
        rl.ShowCheckpointReward = Label(dlg, "Panel/CheckpointReward");
        On(Btn(dlg, "Panel/Use", "Reset"), rl, c => c.Use());

        dlg = Window(main, "QuakInfo");
        QuakInfo qi = dlg.AddComponent<QuakInfo>();
        qi.Icon = Add<Image>(dlg, "Panel/Icon");
        qi.Name = Label(dlg, "Panel/Name");
        qi.Level = Label(dlg, "Panel/Level");
        qi.LevelDic = Label(dlg, "Panel/LevelDic");
        qi.NextLevelDic = Label(dlg, "Panel/NextLevelDic");
        qi.QuakDic = Label(dlg, "Panel/QuakDic");

        dlg = Window(main, "GetQuakInfo");
        GetQuakInfo gq = dlg.AddComponent<GetQuakInfo>();
        gq.Icon = Add<Image>(dlg, "Panel/Icon");
        gq.Name = Label(dlg, "Panel/Name");
        gq.QuakDic = Label(dlg, "Panel/QuakDic");

        dlg = Window(main, "PartnerInfo");
        PartnerInfo pi = dlg.AddComponent<PartnerInfo>();
        pi.Icon = Add<Image>(dlg, "Panel/Icon");
        pi.Name = Label(dlg, "Panel/Name");
        pi.Level = Label(dlg, "Panel/Level");
        pi.DPS = Label(dlg, "Panel/DPS");
        pi.Skills = Label(dlg, "Panel/Skills");

        dlg = Window(main, "TwoStepsIdentified");
        TwoStepsIdentified tsi = dlg.AddComponent<TwoStepsIdentified>();
        Label(dlg, "Panel/Ask", "Spend 100 ingots?");
        On(Btn(dlg, "Panel/Yes", "Yes"), tsi, c => c.Yes());
        On(Btn(dlg, "Panel/No", "No"), tsi, c => c.No());

        dlg = Window(main, "FirstRecharge");
        FirstRecharge fr = dlg.AddComponent<FirstRecharge>();
        // Unlike the other windows, whose panels Window hides, this panel starts shown.
        dlg.GetComponent<WindowManager>().Panel.SetActive(true);
        On(Btn(dlg, "Panel/Buy", SDKCallProxy.buydes["2801"]), proxy, c => c.Buy("2801"));
        // The label's game object is what BuySuccess switches on; it starts hidden.
        fr.Success = Label(dlg, "Success", "Purchase succeeded").gameObject;
        fr.Success.SetActive(false);

        DamageFloatText dft = Child(main, "FloatText").AddComponent<DamageFloatText>();
        // Both float-text templates live under Prefabs for DamageFloatText to copy.
        dft.HitText = Prefab<Text>("HitText").gameObject;
        dft.CopperText = Prefab<Text>("CopperText").gameObject;

        Child(main, "Root").AddComponent<MainSceneRoot>();

        // 视图，在 MainSceneRoot 之后醒来
        GameObject go = Window(main, "OfflineReward");
        OfflineRewardView orv = go.AddComponent<OfflineRewardView>();
        orv.Reward = Label(go, "Panel/Reward");
        orv.Get1 = Btn(go, "Panel/Get1", "x1");
        orv.Get10 = Btn(go, "Panel/Get10", "x10 (50 ingots)");
        orv.Get50 = Btn(go, "Panel/Get50", "x50 (100 ingots)");

        go = Child(main, "Monster");
        go.tag = "Monster";
        MonsterView mv = go.AddComponent<MonsterView>();
        mv.HP = Label(go, "HP");
        mv.BigCheckpoint = Label(go, "BigCheckpoint");
        mv.SmallCheckpoint = Label(go, "SmallCheckpoint");
        mv.BossTime = Label(go, "BossTime");
        // Btn returns the same Button for a repeated path, so these views hold the buttons that
        // Click reaches by path.
        mv.ChallengeBoss = Btn(go, "Challenge", "Challenge boss");
        mv.SpikeBoss = Btn(go, "Spike", "Spike boss (100 ingots)");
        mv.CopperEffect = Coins();
        // This ClickEvent is the one Tap drives.
        Add<ClickEvent>(go, "Tap");

        go = Child(main, "Info");
        InfoView iv = go.AddComponent<InfoView>();
        iv.Name = Label(go, "Name");
        iv.Level = Label(go, "Level");
        iv.Damage = Label(go, "Damage");
        iv.Copper = Label(go, "Copper");
        iv.Ingot = Label(go, "Ingot");
        iv.QuakeBit = Label(go, "QuakeBit");

        go = Child(main, "UpdateHero");
        UpdateHeroView uhv = go.AddComponent<UpdateHeroView>();
        uhv.UpLevel = Btn(go, "UpLevel", "Level up");
        uhv.UpLevelPrice = Label(go, "UpLevel/Price");
        uhv.Mult10 = Mult(go, "Mult10");
        uhv.Mult100 = Mult(go, "Mult100");

        go = Child(main, "BigCheckpoint");
        GameObject mask = Child(go, "Mask");
        MaskAnim ma = mask.AddComponent<MaskAnim>();
        ma.mask = mask.AddComponent<Image>();
        ma.mask.color = Color.clear;
        ma.text = Label(mask, "Stage");
        ma.text.color = Color.clear;
        ma.L = Child(mask, "L");
        ma.R = Child(mask, "R");
        // The side pieces get offsets of -500 and 500 on x for MaskAnim to move them from.
        ma.L_xy = new Vector2(-500, 0);
        ma.R_xy = new Vector2(500, 0);
        mask.SetActive(false);
        go.AddComponent<ShowBigCheckpointView>().MaskAnim = mask;

        go = Child(main, "PartnersUI");
        PartnersUIView puv = go.AddComponent<PartnersUIView>();
        puv.List = go.transform;
        puv.PartnerUIPrefab = PartnerRow();

        go = Child(main, "Partners");
        PartnersView pv = go.AddComponent<PartnersView>();
        pv.List = go.transform;
        PartnerAnim pa = Prefab<PartnerAnim>("Partner");
        pa.ShowSprite = Prefab<SpriteAnimator>("PartnerSprite").gameObject;
        pa.DeathSprite = Prefab<Image>("PartnerDeath").gameObject;
        pv.PartnerAnimPrefab = pa.gameObject;

        go = Child(main, "Quake");
        QuakeView qv = go.AddComponent<QuakeView>();
        qv.Buy = Btn(go, "Buy", "Buy quake");
        qv.BuyPrice = Label(go, "Buy/Price");
        qv.List = go.transform;
        QuakeUI qrow = Prefab<QuakeUI>("QuakeRow");
        qrow.QuakeName = Label(qrow.gameObject, "Name");
        qrow.QuakeLevel = Label(qrow.gameObject, "Level");
        qrow.but = Btn(qrow.gameObject, "Up");
        qrow.buttext = Label(qrow.gameObject, "Up/Text");
        qrow.Icon = Add<Image>(qrow.gameObject, "Icon");
        On(Btn(qrow.gameObject, "Icon"), qrow, c => c.ShowQuakeInfo());
        qv.QuakeUIPrefab = qrow.gameObject;

        go = Child(main, "Skills");
        HeroSkillView hsv = go.AddComponent<HeroSkillView>();
        hsv.List = go.transform;
        // The skill view receives the ResetLevelUI window built earlier, by its WindowManager.
        hsv.ResetLevelWindow = rl.GetComponent<WindowManager>();
        HeroSkillUI srow = Prefab<HeroSkillUI>("SkillRow");
        srow.Name = Label(srow.gameObject, "Name");
        srow.Level = Label(srow.gameObject, "Level");
        srow.Up = Btn(srow.gameObject, "Up", "Buy/Up");
        srow.Price = Label(srow.gameObject, "Up/Price");
        srow.Use = Btn(srow.gameObject, "Use", "Use");
        srow.Time = Label(srow.gameObject, "Time");
        hsv.SkillPrefab = srow.gameObject;

        go = Child(main, "Props");
        List<PropsUI> props = new List<PropsUI>();
        foreach (string id in new[] { "16101", "16102", "16103", "16104" })
        {
            PropsUI p = Add<PropsUI>(go, id);
            p.Id = id;
            p.Price = 100;
            p.Icon = p.gameObject.AddComponent<Image>();
            p.PriceText = Label(p.gameObject, "Price", "100");
            // Of the four prop rows only "16101" gets a Number label; the others get null.
            p.BuyNumber = id == "16101" ? Label(p.gameObject, "Number") : null;
            p.Btn = Btn(p.gameObject, "Buy", "购 买");
            props.Add(p);
        }
        go.AddComponent<PropsView>().Props = props.ToArray();

        go = Child(main, "RandomReward");
        go.AddComponent<RandomRewardView>().Reward = Btn(go, "Reward", "Reward!");

        // 其余行为：音频开关、幽灵英雄、英雄和特效
        go = Child(main, "Audio");
        AudioSource bgm = Add<AudioSource>(go, "BGM");
        AudioSource hit = Add<AudioSource>(go, "HitSound");
        Toggles(go, "Music", "music", bgm);
        Toggles(go, "Sound", "sound", hit);

        GhostHeroAttack gha = Child(main, "Ghost").AddComponent<GhostHeroAttack>();
        gha.GhostHero = Add<Animator>(gha.gameObject, "GhostHero").gameObject;

        go = Child(main, "Hero");
        go.AddComponent<Animator>();
        go.AddComponent<HeroAnim>();
        HeroAttackEffect hae = go.AddComponent<HeroAttackEffect>();
        // The fireball template gets physics, a target tag, an Effect child with a particle trail
        // and a Boom template, and is the only effect the hero holds.
        ExplosionOnCollisions fireball = Prefab<ExplosionOnCollisions>("Fireball");
        fireball.gameObject.AddComponent<Rigidbody2D>();
        fireball.gameObject.AddComponent<CircleCollider2D>();
        fireball.TargetTag = "Monster";
        fireball.Effect = Child(fireball.gameObject, "Effect");
        Add<ParticleSystem>(fireball.Effect, "Trail").gameObject.AddComponent<TrailRenderer>();
        fireball.Boom = Prefab<ParticleSystem>("Boom").gameObject;
        hae.effect = new[] { fireball.gameObject };
        // The hero's attack sound is the same HitSound source that the Sound toggle switches.
        hae.audio_effect = new[] { hit };
        Add<ClickEventTest>(go, "Jump");
        Add<SpriteAnimator>(go, "SpriteTest").gameObject.AddComponent<TestZipPNGRead>();

        main.SetActive(true);
        return main;
    }

    // 点怪物：ClickEvent 收到抬起
    public static void Tap()
    {
        // Sends a pointer-up with default event data straight to the Monster's ClickEvent, with no
        // pointer-down before it.
        GameObject.Find("Main/Monster/Tap").GetComponent<ClickEvent>().OnPointerUp(new PointerEventData());
    }

    // 按钮或开关，能点时点下
    public static string Click(string path)
    {
        // Returns null on success or a message otherwise. A Toggle wins over a Button on the same
        // object and flips whether or not it is interactable, while a Button must be interactable
        // to fire.
        GameObject go = GameObject.Find(path);
        Button b = go == null ? null : go.GetComponent<Button>();
        Toggle t = go == null ? null : go.GetComponent<Toggle>();
        if (b == null && t == null)
            return "no button at " + path;
        if (t != null)
        {
            t.isOn = !t.isOn;
            return null;
        }
        if (!b.interactable)
            return path + " is not interactable";
        b.onClick.Invoke();
        return null;
    }

    // 每个激活的 Text 和它的路径
    public static List<string> Show()
    {
        List<string> lines = new List<string>();
        // Walks each root from PlayerLoop.Roots depth-first, so a Text "a\nb" at Main/Info/Name
        // prints as "Main/Info/Name: a | b".
        foreach (GameObject root in PlayerLoop.Roots)
            Show(root, root.name, lines);
        return lines;
    }

    static void Show(GameObject go, string path, List<string> lines)
    {
        // An inactive object prunes its whole subtree from the listing.
        if (!go.activeInHierarchy)
            return;
        Text t = go.GetComponent<Text>();
        // Empty texts are skipped, so labels made with Label's default text don't show until
        // filled.
        if (t != null && t.text != string.Empty)
            lines.Add(path + ": " + t.text.Replace("\n", " | "));
        foreach (Transform c in go.transform)
            Show(c.gameObject, path + "/" + c.gameObject.name, lines);
    }

    static GameObject Child(GameObject parent, string path)
    {
        // Each segment searches only direct children by name, and the last match wins if there are
        // several; a missing segment is created. For example, Child(window, "Panel/OK") finds
        // Panel and then creates OK under it.
        foreach (string name in path.Split('/'))
        {
            GameObject found = null;
            foreach (Transform c in parent.transform)
                if (c.gameObject.name == name)
                    found = c.gameObject;
            if (found == null)
            {
                found = new GameObject(name);
                found.transform.SetParent(parent.transform);
            }
            parent = found;
        }
        return parent;
    }

    static T Add<T>(GameObject parent, string path) where T : Component
    {
        GameObject go = Child(parent, path);
        // Reusing a present component lets repeated calls on one path share it instead of stacking
        // copies.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static T Prefab<T>(string name) where T : Component
    {
        return Add<T>(prefabs, name);
    }

    static Text Label(GameObject parent, string path, string text = "")
    {
        Text t = Add<Text>(parent, path);
        // Text is always overwritten, with an empty string by default.
        t.text = text;
        return t;
    }

    static Button Btn(GameObject parent, string path, string label = null)
    {
        Button b = Add<Button>(parent, path);
        // A null label adds no Text child; this is used for icon buttons and for extra listeners
        // on buttons that already exist.
        if (label != null)
            Label(b.gameObject, "Text", label);
        return b;
    }

    // 场景里连好的监听，随预制体复制
    static void On<T>(Button b, T target, Action<T> call) where T : Component
    {
        // The listener receives its target as a Component, so it is cast back to T before the
        // call.
        b.onClick.AddPersistentListener(target, c => call((T)c));
    }

    // 带 WindowManager 的窗口，面板先隐藏，另有关闭按钮
    static GameObject Window(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        WindowManager wm = go.AddComponent<WindowManager>();
        wm.Panel = Child(go, "Panel");
        // The panel starts hidden, and the Close button sits inside it, so it shows only with the
        // panel.
        wm.Panel.SetActive(false);
        On(Btn(go, "Panel/Close", "Close"), wm, c => c.SwitchToHide());
        return go;
    }

    static MultUpdate Mult(GameObject parent, string path)
    {
        MultUpdate mu = Add<MultUpdate>(parent, path);
        // The label follows the path: "Mult10" gives "x10", and any other path "x100".
        mu.Btn = Btn(mu.gameObject, "Btn", path == "Mult10" ? "x10" : "x100");
        mu.Price = Label(mu.gameObject, "Price");
        return mu;
    }

    static void Toggles(GameObject parent, string path, string type, AudioSource source)
    {
        AudioToggle at = Add<AudioToggle>(parent, path);
        at.togUI = at.gameObject.AddComponent<Toggle>();
        at.AudioList = new[] { source };
        at.audio_type = type;
        // Each toggle starts on and holds one source, typed "music" or "sound" to match
        // SDKInterfaceCall.audio_type.
        at.isOn = true;
        // Each value change calls Toggle on the same AudioToggle.
        at.togUI.onValueChanged.AddPersistentListener(at, c => ((AudioToggle)c).Toggle());
    }

    static GameObject Coins()
    {
        CopperEffect ce = Prefab<CopperEffect>("Coins");
        // Three coins, Coin0 to Coin2, each get the same physics and copper-text components.
        for (int i = 0; i < 3; i++)
        {
            GameObject coin = Child(ce.gameObject, "Coin" + i);
            coin.AddComponent<Rigidbody2D>();
            coin.AddComponent<ConstantForce2D>();
            coin.AddComponent<DownStopForce>();
            coin.AddComponent<ShowGetCopperText>();
        }
        return ce.gameObject;
    }

    static GameObject PartnerRow()
    {
        PartnerUI row = Prefab<PartnerUI>("PartnerRow");
        GameObject g = row.gameObject;
        row.Name = Label(g, "Name");
        row.Level = Label(g, "Level");
        row.ResetLevel = Label(g, "ResetLevel");
        row.DPS = Label(g, "DPS");
        row.NextDPS = Label(g, "NextDPS");
        row.Icon = Add<Image>(g, "Icon");
        On(Btn(g, "Icon"), row, c => c.ShowPartnerInfo());
        row.BuyAndUplevel = Btn(g, "Buy", "0");
        row.ButtomImage = row.BuyAndUplevel.gameObject.AddComponent<Image>();
        row.MoneyIcon = Add<Image>(g, "Buy/Money");
        // The four sprites are empty objects, enough for the row to switch between them.
        row.DefaultStatus = new Sprite();
        row.RevivalStatus = new Sprite();
        row.MoneyIcon_copper = new Sprite();
        row.MoneyIcon_ingot = new Sprite();
        row.miniSkillList = Child(g, "Skills");
        for (int i = 0; i < 3; i++)
            Label(Add<Image>(row.miniSkillList, "Skill" + i).gameObject, "Open");
        row.mult_up_10 = Mult(g, "Mult10");
        row.mult_up_100 = Mult(g, "Mult100");
        // Both multiplier buttons start hidden.
        row.mult_up_10.gameObject.SetActive(false);
        row.mult_up_100.gameObject.SetActive(false);
        return g;
    }
}
