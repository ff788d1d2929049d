using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void NewGameAsksForAName()
    {
        Start();
        Assert.True(Shown("Main/SetUserName/Panel/OK"));
        Assert.Equal("10/10", Text("Main/Monster/HP"));
        Tap(2);
        Assert.True(Monster.HP < Monster.MaxHP);
        Assert.Equal(Monster.HP + "/10", Text("Main/Monster/HP"));
    }
}
