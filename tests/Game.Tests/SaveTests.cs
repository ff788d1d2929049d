/*
 * Tests saving and loading of player data, stored as protobuf encrypted with AES in data.db. The
 * encrypt and decrypt helpers are private static methods of StartCommand, reached by reflection
 * with the device id. Read and Write use them to inspect or edit the save between calls to Start.
 * The tests cover restoring progress, the offline reward, deleting an unreadable save, and the
 * quit, pause and back-key triggers that write the save.
 */
using System;
using System.IO;
using System.Reflection;
using MainScene;
using ProtoBuf;
using UnityEngine;
using Xunit;

public class SaveTests : SceneTest
{
    string Db { get { return Path.Combine(dir, "data.db"); } }

    static byte[] Aes(string method, byte[] data)
    {
        // Looks up StartCommand's non-public static AesEncryptor or AesDecryptor by name and
        // passes the device's unique id as the second argument, so the bytes match what the game
        // reads and writes.
        MethodInfo m = typeof(StartCommand).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static);
        return (byte[])m.Invoke(null, new object[] { data, SystemInfo.deviceUniqueIdentifier });
    }

    PlayerData.PlayerData Read()
    {
        return Serializer.Deserialize<PlayerData.PlayerData>(new MemoryStream(Aes("AesDecryptor", File.ReadAllBytes(Db))));
    }

    void Write(PlayerData.PlayerData pd)
    {
        MemoryStream ms = new MemoryStream();
        Serializer.Serialize(ms, pd);
        File.WriteAllBytes(Db, Aes("AesEncryptor", ms.ToArray()));
    }

    [Fact]
    public void SavedGameLoadsBackAndOffersOfflineReward()
    {
        Start();
        Monster.SmallCheckpoint = 11;
        Hero.UpCopper(5);
        PlayerLoop.Step(0.02f);
        // A level-up spends the 5 copper, a name is set, and the checkpoint 11 monster is killed.
        // After quitting and restarting, the game restores level 2, 3 copper, stage 2 checkpoint 2
        // with 15 HP, and the name. Neither the name prompt nor the offline reward shows.
        Click("Main/UpdateHero/UpLevel");
        GameObject.Find("Main/SDK").SendMessage("InputUserName", "Bob");
        Click("Main/SetUserName/Panel/OK");
        Monster.HP = 1;
        Tap();
        Application.Quit();
        // Clearing the static name makes the next Start take it from the save.
        StartCommand.UserName = null;
        Start();
        Assert.Equal(2, Hero.level);
        Assert.Equal(3, Hero.copper);
        Assert.Equal(2, Monster.BigCheckpoint);
        Assert.Equal(2, Monster.SmallCheckpoint);
        Assert.Equal(15, Monster.HP);
        Assert.Equal("Bob", Text("Main/Info/Name"));
        Assert.False(Shown("Main/SetUserName/Panel"));
        Assert.False(Shown("Main/OfflineReward/Panel"));
        PlayerData.PlayerData pd = Read();
        // Moving the exit time back an hour in the saved data makes the next Start offer an
        // offline reward.
        pd.exitTime -= 3600;
        Write(pd);
        Start();
        // 0.3969 * e^(0.255 * 2) * 60 minutes
        Assert.Equal("40", Text("Main/OfflineReward/Panel/Reward"));
    }

    [Fact]
    public void BrokenSaveIsDeletedAndGameStartsNew()
    {
        // Both raw bytes that fail decryption and decrypted bytes that are not valid protobuf make
        // Start delete the file and show the new-player name prompt.
        File.WriteAllBytes(Db, new byte[] { 1, 2, 3 });
        Start();
        Assert.False(File.Exists(Db));
        Assert.True(Shown("Main/SetUserName/Panel"));
        File.WriteAllBytes(Db, Aes("AesEncryptor", new byte[] { 0xFF, 0xFF, 0xFF }));
        Start();
        Assert.False(File.Exists(Db));
        Assert.True(Shown("Main/SetUserName/Panel"));
    }

    [Fact]
    public void SavesOnQuitPauseAndBackKey()
    {
        Start();
        GameObject sdk = GameObject.Find("Main/SDK");
        Hero.UpCopper(7);
        // The Quit button writes the 7 copper. A pause message of false writes nothing, while true
        // writes the save.
        Click("Main/SDK/Quit");
        Assert.Equal(7, Read().copper);
        File.Delete(Db);
        sdk.SendMessage("OnApplicationPause", false);
        Assert.False(File.Exists(Db));
        sdk.SendMessage("OnApplicationPause", true);
        Assert.True(File.Exists(Db));
        File.Delete(Db);
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            // Escape saves and prints "ShowExit()", which is captured from the console and
            // restored in finally.
            UnityEngine.Input.Press(KeyCode.Escape);
            PlayerLoop.Step(0.02f);
        }
        finally
        {
            Console.SetOut(stdout);
        }
        Assert.True(File.Exists(Db));
        Assert.Contains("ShowExit()", log.ToString());
    }
}
