/*
 * Checks spawning, running, jumping, aiming and pausing in a fresh scene. Input goes through each
 * player's actions by name. Time passes in Engine.Step frames at 60 a second, so distances follow
 * from speed times frames.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void StartPutsPlayersAtSpawnsAndHidesVictoryAndPause()
    {
        // A second load gives a scene whose first frame has not run, so the next Step replaces the
        // placement with the spawn at x -8.
        SampleScene.Load();
        Place("Player 1", 0f, 5f);
        Engine.Step();
        Assert.Equal(-8f, Find("Player 1").transform.position.x);
        Assert.Null(Find("Victory UI"));
        Assert.Null(Find("Pause Overlay"));
    }

    [Fact]
    public void MoveRunsAtMoveSpeedOnTheGroundAndStops()
    {
        foreach (int player in new[] { 1, 2 })
        {
            Transform transform = Find("Player " + player).transform;
            float start = transform.position.x, direction = player == 1 ? 1f : -1f;
            Action(player, "Move").SetValue(new Vector2(direction, 0f));
            Wait(1f);
            // At a move speed of 5, one second covers about 5 units. Multiplying by direction
            // makes the distance positive for player 2, who runs left.
            Assert.InRange((transform.position.x - start) * direction, 4.8f, 5.2f);
            Assert.InRange(transform.position.y, 0.99f, 1.01f);
            Action(player, "Move").SetValue(new Vector2(0f, 0f));
            Engine.Step();
            float stopped = transform.position.x;
            Wait(0.5f);
            Assert.Equal(stopped, transform.position.x);
        }
    }

    [Fact]
    public void JumpLiftsFromTheGroundOnlyAndLands()
    {
        GameObject player = Find("Player 1");
        Action(1, "Jump").Perform();
        Wait(0.3f);
        Assert.True(player.transform.position.y > 2f);
        float rising = player.GetComponent<Rigidbody2D>().velocity.y;
        // A second jump in mid-air must not add speed, so only the ground allows a jump.
        Action(1, "Jump").Perform();
        Assert.Equal(rising, player.GetComponent<Rigidbody2D>().velocity.y);
        Wait(1.5f);
        Assert.InRange(player.transform.position.y, 0.99f, 1.01f);
    }

    [Fact]
    public void AimPlacesTheFirePointAndFlipsTheSprite()
    {
        Action(2, "Aim").SetValue(new Vector2(1f, 0f));
        Engine.Step();
        // This small input leaves the fire point 3 units along +x, where the first input put it.
        Action(2, "Aim").SetValue(new Vector2(0.1f, 0.1f));
        Engine.Step();
        Assert.Equal(new Vector3(3f, 0f), Find("Fire Point 2").transform.localPosition);

        // Player 1 stands at (-8, 1); mouse pixel (0, 225) is world (-14.2, 1) under the camera.
        Action(1, "Aim").SetValue(new Vector2(0f, 225f));
        Wait(0.05f);
        Assert.Equal(new Vector3(-3f, 0f), Find("Fire Point 1").transform.localPosition);
        Assert.True(Find("Player 1").GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.NotNull(Find("Pause Overlay"));
        Action(1, "Move").SetValue(new Vector2(1f, 0f));
        Wait(1f);
        Assert.Equal(-8f, Find("Player 1").transform.position.x);
        Engine.PressKey(KeyCode.Escape);
        Wait(0.5f);
        Assert.Null(Find("Pause Overlay"));
        // After resuming, 0.5 s at 5 units a second gives about 2.5 units, so passing -7 shows
        // that the move input acts again.
        Assert.True(Find("Player 1").transform.position.x > -7f);
    }
}
