/*
 * Checks the game from outside a single session: the Host.dll process driven through standard
 * input, progress that survives a restart on the same data folder, and an event carrying its
 * argument to the advertisement.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheHostOpensTheMenuAndPlaysTypedCommands()
    {
        // The TestGame sets GAME_DATA and GAME_SERVER, which the started process inherits.
        using var game = new TestGame();
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        using Process host = Process.Start(start);
        host.StandardInput.Write("wait 1\nclick Play Menu.LevelSelection\nwait 0.1\nshow\nquit\nshow\n");
        // Closing input ends the command stream.
        host.StandardInput.Close();
        // Reading all output before WaitForExit keeps a full output pipe from stalling the host.
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        Assert.Contains("scene 1  time 1.12", output);
        Assert.Contains("Canvas/Level/lvl \"Level - 1\"", output);
        Assert.Contains("UserID=1", output);
        // The output ends at quit, so the second show prints nothing.
        Assert.EndsWith("> quit\nthe game quit\n", output);
    }

    [Fact]
    public void ProgressIsKeptAcrossRuns()
    {
        string folder;
        using (var game = new TestGame())
        {
            folder = game.DataFolder;
            game.Run("wait 1", "type InputField Ann", "click Play Menu.LevelSelection");
            game.Run(TestGame.Swing);
            Assert.Equal(2, Prefs.PassLevel);
        }
        // A new TestGame on the same folder restarts the game, and the pass level and typed name
        // persist.
        using (var again = new TestGame(folder))
        {
            again.Run("wait 0.1");
            Assert.Equal(2, Prefs.PassLevel);
            Assert.Equal(1, Prefs.GetLevelPass(1));
            Assert.Equal("Ann", TestGame.Find("Canvas/Menu/InputField").GetComponent<InputField>().text);
        }
    }

    [Fact]
    public void FiredEventReachesTheAdvertisementWithItsArgument()
    {
        using var game = new TestGame();
        game.Run("wait 1");
        bool rewarded = false;
        System.Action reward = () => rewarded = true;
        EventManger.fireOut("VideoAdShowUnlock", reward);
        game.Run("wait 0.05");
        // The fired action is stored as m_click and invoked within 6 s.
        Assert.Same(reward, Advertisement.GetAdvertisement().m_click);
        game.Run("wait 6");
        Assert.True(rewarded);
    }
}
