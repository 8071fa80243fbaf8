/*
 * Tests individual level pieces one by one. Each test starts a fresh TestGame and enters the level
 * with Play. It then moves the ball by writing its transform through PlayerAt and advances game
 * time with "wait" commands. Finally it reads velocities, transforms, UI text or the engine log.
 * Because the TestGame constructor resets the game's static fields, Player.instance and the
 * controllers belong to the current game only.
 */
using System.Collections.Generic;
using System.Linq;
using ExtraFoundation.Components;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PieceTests
{
    /// <summary>
    /// This is a teleport, not a move through physics. The expression's value is the assigned
    /// position, and every caller ignores it.
    /// </summary>
    static Vector3 PlayerAt(Vector3 position) => Player.instance.transform.position = position;

    [Fact]
    public void WindZoneCarriesTheBallAtItsVelocity()
    {
        using var game = new TestGame();
        // The ball is only placed after the level has run 0.6 s past the Play click.
        game.Play("wait 0.6");
        PlayerAt(new Vector3(8, -2));
        game.Run("wait 0.1");
        // Exact equality means the zone sets the velocity outright instead of adding to it.
        Assert.Equal(new Vector2(0, 10), Player.instance.rb2d.velocity);
        // Logged matches any engine log line that contains the text, so the zone must log its
        // velocity while the ball stays inside.
        Assert.True(TestGame.Logged("OnTriggerStay2D(0.0, 10.0)"));
    }

    [Fact]
    public void ForceFieldPushesTheBallWhileInsideAndStopsItsFallOnLeaving()
    {
        using var game = new TestGame();
        game.Play("wait 0.6");
        PlayerAt(new Vector3(30, 10));
        // Zeroing the velocity makes the measured fall come from the field's push alone.
        Player.instance.rb2d.velocity = Vector2.zero;
        game.Run("wait 0.1");
        // The wide range allows for how many physics steps fit into 0.1 s.
        Assert.InRange(Player.instance.rb2d.velocity.y, -15f, -5f);
        // Moving to y 20 takes the ball out of the field, so within 0.02 s its vertical speed must
        // be exactly zero.
        PlayerAt(new Vector3(30, 20));
        game.Run("wait 0.02");
        Assert.Equal(0f, Player.instance.rb2d.velocity.y);
    }

    [Fact]
    public void MeteorsFallAheadOfThePlayerForASecond()
    {
        using var game = new TestGame();
        game.Play("wait 1");
        List<GameObject> meteors = new List<GameObject>();
        // The loop polls every 0.1 s for at most 3 s and stops at the first scan that finds any
        // meteor root.
        for (int step = 0; step < 30 && meteors.Count == 0; step++)
        {
            game.Run("wait 0.1");
            meteors = Engine.Roots.Where(r => r.name == "Meteor(Clone)").ToList();
        }
        Assert.NotEmpty(meteors);
        // The offset is measured from the ball, so meteors may land up to 1.5 behind it or 6.5
        // ahead of it.
        Assert.All(meteors, m => Assert.InRange(m.transform.position.x - Player.instance.transform.position.x, -1.5f, 6.5f));
        // The last argument is a precision of 4 decimal places.
        Assert.All(meteors, m => Assert.Equal(0.02f, m.transform.GetChild(0).localScale.x, 4));
        game.Run("wait 1.05");
        // Unity's overloaded == makes destroyed objects equal null, which Assert.Null would not
        // see.
        Assert.All(meteors, m => Assert.True(m == null));
    }

    /// <summary>
    /// Read together, the rows expect the obstacle to start at x 8 and y 18. Distance 4 spans 8 to
    /// 12, and -4 spans 4 to 8.
    /// </summary>
    [Theory]
    [InlineData(4f, 0f, 8f, 12f)]
    [InlineData(-4f, 0f, 4f, 8f)]
    [InlineData(0f, 4f, 18f, 22f)]
    public void MovingObstacleTurnsBackJustPastEachEnd(float x, float y, float low, float high)
    {
        using var game = new TestGame();
        game.Play();
        TestGame.Find("ObstacleMove").GetComponent<ObstacleMove>().moveDistance = new Vector2(x, y);
        var seen = new List<float>();
        // 400 frames of 0.016 s give 6.4 s of travel.
        for (int frame = 0; frame < 400; frame++)
        {
            game.Run("wait 0.016");
            // The sample index picks y (1) when the x distance is zero, and x (0) otherwise.
            seen.Add(TestGame.Find("ObstacleMove").transform.position[x == 0 ? 1 : 0]);
        }
        // Each end must be reached and overshot by no more than 0.05 before the obstacle turns.
        Assert.InRange(seen.Max(), high, high + 0.05f);
        Assert.InRange(seen.Min(), low - 0.05f, low);
        // The last sample must lie strictly inside the span, so the obstacle is still oscillating.
        Assert.True(seen.Last() > low && seen.Last() < high);
    }

    [Fact]
    public void RotatingObstacleTurnsEveryFrame()
    {
        using var game = new TestGame();
        game.Play("wait 0.5");
        float before = TestGame.Find("ObstacleRotate").transform.eulerAngles.z;
        game.Run("wait 0.5");
        // 60 degrees in 0.5 s is 120 degrees per second, checked to one decimal place.
        Assert.Equal(before + 60f, TestGame.Find("ObstacleRotate").transform.eulerAngles.z, 1);
    }

    [Fact]
    public void MagnetWidensTheStarRangeForAWhile()
    {
        using var game = new TestGame();
        game.Play("wait 0.6");
        PlayerAt(new Vector3(20, 7));
        game.Run("wait 0.05");
        // Touching the magnet raises PlayRange from 1 to 5 and turns on the camera's magnet child.
        Assert.Equal(5f, GameController.GetGameController().PlayRange);
        Assert.True(TestGame.Active("Main Camera/magnet"));
        // Five seconds later, the range, the camera child and the destroyed Magnet object are all
        // checked.
        game.Run("wait 5");
        Assert.Equal(1f, GameController.GetGameController().PlayRange);
        Assert.False(TestGame.Active("Main Camera/magnet"));
        Assert.Null(TestGame.Find("Magnet"));
    }

    [Fact]
    public void StarsAreListedCountedAndCollected()
    {
        using var game = new TestGame();
        game.Play("wait 1.1");
        // Six stars are listed while the counter reads 0/7.
        Assert.Equal(6, TestGame.Find("Stars").GetComponent<StartsContoroller>().starsObjects.Count);
        Assert.Equal("0/7", TestGame.Find("Canvas/Level/starsNum/Text").GetComponent<Text>().text);
        PlayerAt(new Vector3(11, 3.5f));
        game.Run("wait 0.05");
        // Reaching (11, 3.5) removes StarGuide.
        Assert.Null(TestGame.Find("StarGuide"));
        PlayerAt(new Vector3(14, 6.8f));
        game.Run("wait 0.5");
        Assert.Equal(5, TestGame.Find("Stars").transform.childCount);
        // After (14, 6.8), two stars are counted and five children remain under Stars.
        Assert.Equal("2/7", TestGame.Find("Canvas/Level/starsNum/Text").GetComponent<Text>().text);
    }

    [Fact]
    public void HoldingQLaysStarsThatAreCollectedOnceItIsLetGo()
    {
        using var game = new TestGame();
        // Q is held from 0.6 s into the level onward, through the whole loop.
        game.Play("wait 0.6", "hold Q");
        for (int x = 1; x <= 4; x++)
        {
            // The ball visits x 1.5, 3, 4.5 and 6 at height 12.
            PlayerAt(new Vector3(x * 1.5f, 12));
            game.Run("wait 0.05");
        }
        Assert.Equal(5, TestGame.Find("StarsCreate").transform.childCount);
        // While Q stays down, the laid stars exist but none are counted yet.
        Assert.Equal(0, GameController.GetGameController().CurStarsNumber);
        game.Run("free Q", "wait 0.1");
        Assert.True(GameController.GetGameController().CurStarsNumber > 0);
    }

    [Fact]
    public void ClockShowsTheSecondsAndReportsEachMinute()
    {
        using var game = new TestGame();
        game.Play("wait 2.1");
        // The game has run 3.1 s in total and the clock reads 2, so it counts from entering the
        // level.
        Assert.Equal("00:00:02", TestGame.Find("Canvas/Level/clock").GetComponent<Text>().text);
        // 2.1 + 58 puts the level at 60.1 s, just past the first full minute.
        game.Run("wait 58");
        Assert.True(TestGame.Logged("[analytics] Game Time Time=60"));
    }

    [Fact]
    public void TimerRunsItsTaskOnceAfterTheDelay()
    {
        using var game = new TestGame();
        game.Play("wait 0.1");
        int runs = 0;
        // The task runs under CanvasScript.instance with a 1 s delay.
        Timer.Schedule(CanvasScript.instance, 1f, () => runs++);
        game.Run("wait 0.9");
        Assert.Equal(0, runs);
        // At 1.1 s it has run once, and it has still run only once at 3.1 s.
        game.Run("wait 0.2", "wait 2");
        Assert.Equal(1, runs);
    }

    [Fact]
    public void GradientRecoloursTheTextAlongItsAxisShiftedByItsOffset()
    {
        using var game = new TestGame();
        game.Play("wait 0.1");
        // The local function formats each vertex of the rebuilt text mesh as two hex digits each
        // for red, green and blue.
        string Colours(string path) => string.Join(" ", TestGame.Find(path).GetComponent<Text>().BuildMesh()
            .Select(v => string.Format("{0:X2}{1:X2}{2:X2}", v.color.r, v.color.g, v.color.b)));
        Assert.Equal("FFCC00 FF3300 FF3300 FFCC00", Colours("Canvas/Level/lvl"));
        Assert.Equal("FFFFFF FFFFFF 0080FF 0080FF", Colours("Canvas/Level/starsNum/Text"));
        // No wait follows, because BuildMesh rebuilds the mesh with the new offset when it is
        // read.
        TestGame.Find("Canvas/Level/lvl").GetComponent<UIGradient>().Offset = 0.5f;
        // An offset of 0.5 changes only the two middle vertices.
        Assert.Equal("FFCC00 FF8000 FF8000 FFCC00", Colours("Canvas/Level/lvl"));
    }
}
