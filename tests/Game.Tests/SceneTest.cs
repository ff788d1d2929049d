/*
 * Gives each scene test a fresh temporary data directory, resets the static game state that
 * survives between builds, and drives the scene by stepping PlayerLoop by hand. The assembly-wide
 * attribute keeps tests serial, since that static state and Console.Out are shared. Subclasses
 * call Start to build the scene, use Tap, Click, Text and Shown with object paths, and use Model
 * to get models from the scene's injection context.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using MainScene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 每个测试搭一次示例的场景；静态状态像 Unity 换场景时一样留着，这里先清掉
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// Unique per instance, so data files from one test never reach another; Dispose deletes it
    /// recursively.
    /// </summary>
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

    protected SceneTest()
    {
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        StartCommand.UserName = null;
        StartCommand.OfflineReward = 0;
        StartCommand.first = false;
        // Both private static dictionaries are found by reflection and cleared; if a field is
        // renamed, GetField returns null and the constructor throws.
        foreach (string f in new[] { "buffinfo", "buff" })
            ((IDictionary)typeof(GlobalProperty).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    public void Dispose()
    {
        PlayerLoop.Clear();
        Directory.Delete(dir, true);
    }

    protected void Start()
    {
        PlayerLoop.Clear();
        Scene.Build();
        PlayerLoop.Step(0.02f);
    }

    protected static T Model<T>()
    {
        MainSceneContext c = (MainSceneContext)GameObject.Find("Main/Root").GetComponent<MainSceneRoot>().context;
        return c.injectionBinder.GetInstance<T>();
    }

    protected static IHeroModel Hero { get { return Model<IHeroModel>(); } }
    protected static IMonsterModel Monster { get { return Model<IMonsterModel>(); } }

    protected static void Tap(int n = 1)
    {
        for (; n > 0; n--)
        {
            Scene.Tap();
            PlayerLoop.Step(0.02f);
        }
    }

    protected static void Click(string path)
    {
        // A non-null result from Scene.Click fails here, so tests that expect a refused click call
        // Scene.Click directly and assert NotNull.
        Assert.Null(Scene.Click(path));
        PlayerLoop.Step(0.02f);
    }

    protected static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    protected static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }
}
