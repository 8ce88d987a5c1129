/*
 * Checks flag capture and victory: taking the other player's flag plays a sound once and carries
 * the flag two units above the carrier, reaching x -11 with it wins and stops time, and Return
 * restarts only after a win.
 */
using UnityEngine;
using Xunit;

public class FlagTests : SceneTest
{
    private static PlayerController Controller(int player)
    {
        return Find("Player " + player).GetComponent<PlayerController>();
    }

    [Fact]
    public void RunningIntoTheOtherFlagTakesIt()
    {
        // Player 1 stands beside its own flag and does not take it.
        Place("Player 1", -13f, 1f);
        Wait(0.1f);
        Assert.False(Controller(1).PlayerHasFlag());
        Place("Player 2", -12.5f, 1f);
        Action(2, "Move").SetValue(new Vector2(-1f, 0f));
        string printed = Printed(() => Wait(0.5f));
        Assert.True(Controller(2).PlayerHasFlag());
        // Splitting on the message gives one more piece than it has occurrences, so the capture
        // sound must be printed exactly once in the 0.5 s.
        Assert.Equal(1, printed.Split("sound: flag captured").Length - 1);
        Vector3 carrier = Find("Player 2").transform.position;
        Assert.Equal(new Vector3(carrier.x, carrier.y + 2f), Find("Flag 1").transform.position);
    }

    [Fact]
    public void CarryingTheFlagIntoTheOwnGoalWins()
    {
        Place("Player 1", -11f, 1f);
        Wait(0.1f);
        Assert.Null(Find("Victory UI"));
        Place("Flag 2", 0f, 1f);
        Place("Player 1", 0f, 1f);
        Engine.Step();
        Place("Player 1", -11f, 1f);
        string printed = Printed(() => Engine.Step());
        Assert.Equal("PLAYER 1 WINS!", Find("Victory UI").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Contains("sound: victory", printed);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ReturnResetsAfterAWinOnly()
    {
        // Before any win, Return does nothing, and the player placed at x 0 stays there.
        Place("Player 1", 0f, 1f);
        Engine.PressKey(KeyCode.Return);
        Engine.Step();
        Assert.Equal(0f, Find("Player 1").transform.position.x);

        Place("Flag 1", 0f, 1f);
        Place("Player 2", 0f, 1f);
        Engine.Step();
        Place("Player 2", 11f, 1f);
        Engine.Step();
        Assert.Equal("PLAYER 2 WINS!", Find("Victory UI").GetComponent<TMPro.TextMeshProUGUI>().text);
        Engine.PressKey(KeyCode.Return);
        Engine.Step();
        Assert.Null(Find("Victory UI"));
        Assert.Equal(1f, Time.timeScale);
        // The reset drops the carried flag and puts both players and flag 1 back at their starting
        // points.
        Assert.False(Controller(2).PlayerHasFlag());
        Assert.Equal(new Vector3(-8f, 1f), Find("Player 1").transform.position);
        Assert.Equal(new Vector3(8f, 1f), Find("Player 2").transform.position);
        Assert.Equal(new Vector3(-14f, 1f), Find("Flag 1").transform.position);
    }
}
