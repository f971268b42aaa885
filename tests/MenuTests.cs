using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayLoadsTheGameScene()
    {
        Play.Start();
        Play.Click("Canvas/Menu/Play");
        Host.Run(1f);
        Assert.Equal("0", Play.Text("MainCanvas/Money"));
        Assert.Null(Host.Find("Canvas/Menu"));
    }
}
