/*
 * Checks the game's start through a GameHost built on fresh test data. A plain boot must reach the
 * title screen. A settings path that cannot be read must show a connection-error popup, and its
 * retry keeps failing until the path is put back.
 */
using System.IO;
using Common.Managers;
using Host;
using Xunit;

public class BootTests
{
    public static GameHost StartGame()
    {
        string data = TestWorld.NewData();
        // Output goes to TextWriter.Null, so nothing from the game is printed during the tests.
        return new GameHost(data, false, TextWriter.Null);
    }

    [Fact]
    public void BootReachesTheTitleScreen()
    {
        GameHost host = StartGame();
        host.Frames(1000);

        Assert.Equal("TitleState", SceneBuilder.CurrentStateName());
        Assert.Contains("playButton", host.Screen());
        Assert.DoesNotContain("LoadingStateConnector", host.Screen());
    }

    [Fact]
    public void UnreadableSettingsShowTheConnectionErrorAndRetryGoesOnToTheTitle()
    {
        GameHost host = StartGame();
        ModelManager model = Manager.Get<ModelManager>();
        // Changed before any frame runs, so the load that the next frames start reads the missing
        // path.
        model.settingsResource = "Settings/Missing";
        host.Frames(2);
        Assert.Equal("GenericPopupState", SceneBuilder.CurrentStateName());
        Assert.Contains("CONNECTION ERROR", host.Screen());

        host.Tap("okButton");
        host.Frames(2);
        Assert.Equal("GenericPopupState", SceneBuilder.CurrentStateName());

        // Restoring the path before the second tap lets that retry succeed; the asserts after it
        // expect the model downloaded and the loading state entered within the tap itself, with no
        // frame in between.
        model.settingsResource = "Settings/ModelSettings";
        host.Tap("okButton");
        Assert.True(model.modelDownloaded);
        Assert.Equal("LoadingState", SceneBuilder.CurrentStateName());
        host.Frames(1000);
        Assert.Equal("TitleState", SceneBuilder.CurrentStateName());
    }
}
