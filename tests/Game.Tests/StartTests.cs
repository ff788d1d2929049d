/*
 * Covers start-up and the name dialog. A new game opens the dialog; text arrives as an
 * InputUserName message to the SDK object, and OK writes the filtered name to the info panel.
 */
using MainScene;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    const string Dlg = "Main/SetUserName/Panel";

    static void Input(string text)
    {
        GameObject.Find("Main/SDK").SendMessage("InputUserName", text);
        PlayerLoop.Step(0.02f);
    }

    /// <summary>
    /// Reopens the dialog each time, so one started scene can run many name cases.
    /// </summary>
    static string NameShown(string text)
    {
        SetUserName.Show();
        Input(text);
        Click(Dlg + "/OK");
        return Text("Main/Info/Name");
    }

    [Fact]
    public void NewGameAsksForAName()
    {
        Start();
        Assert.True(Shown(Dlg + "/OK"));
        Assert.Equal("10/10", Text("Main/Monster/HP"));
        Hero.critProbability = -1000;
        // With crits off, two taps leave HP below 10, and the label must match the model.
        Tap(2);
        Assert.True(Monster.HP < Monster.MaxHP);
        Assert.Equal(Monster.HP + "/10", Text("Main/Monster/HP"));
        // StartCommand is bound Once: a second StartSignal does not ask again
        Click(Dlg + "/Close");
        Model<StartSignal>().Dispatch();
        PlayerLoop.Step(0.02f);
        Assert.False(Shown(Dlg));
    }

    [Fact]
    public void NameDialogShowsFilteredName()
    {
        Start();
        Input("我是傻逼");
        Assert.Equal("我是傻逼", Text(Dlg + "/Name"));
        Assert.Equal(string.Empty, Text(Dlg + "/Placeholder"));
        Click(Dlg + "/OK");
        Assert.Equal("我是*", Text("Main/Info/Name"));
        Assert.False(Shown(Dlg));
    }

    [Fact]
    public void NameRules()
    {
        Start();
        // Traced rules: each matched word becomes one asterisk, text past five characters is cut,
        // and a near miss such as xfucy is kept.
        Assert.Equal("x*", NameShown("xfuck"));
        Assert.Equal("abcde", NameShown("abcdefg"));
        Assert.Equal("xfucy", NameShown("xfucy"));
        Assert.Equal("**", NameShown("傻逼傻逼"));
        Assert.Equal("f*", NameShown("ffuck"));
        SetUserName.Show();
        Input("ab");
        // Clearing the input brings back the placeholder, and OK then sets an empty name.
        Input(string.Empty);
        Assert.Equal("Tap Input to enter a name", Text(Dlg + "/Placeholder"));
        Assert.Equal(string.Empty, Text(Dlg + "/Name"));
        Click(Dlg + "/OK");
        Assert.Equal(string.Empty, Text("Main/Info/Name"));
    }
}
