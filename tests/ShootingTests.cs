/*
 * Checks player 1's weapons, with the aim set to the right along the ground: burst size and
 * reload, the weapon cycle, shot lifetimes and clashes, and what fire and ice hits do to player 2.
 * Burst fires once and counts the distinct shots of one tag, while Shot places a single shot
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShootingTests : SceneTest
{
    // Player 1 aims along the ground to the right: mouse pixel (1000, 225) is world (8, 1).
    public ShootingTests()
    {
        Action(1, "Aim").SetValue(new Vector2(1000f, 225f));
        Engine.Step();
    }

    // Counts the shots of the tag seen over the seconds after a shoot.
    private static int Burst(string tag, float seconds)
    {
        // A set keeps each shot once while it stays live over many frames, so the count is of
        // shots fired, not of frames.
        HashSet<GameObject> seen = new HashSet<GameObject>();
        Action(1, "OnShoot").Perform();
        for (int i = 0; i < seconds * 60f; i++)
        {
            Engine.Step();
            seen.UnionWith(Engine.Live.Where(o => o.tag == tag));
        }
        return seen.Count;
    }

    [Fact]
    public void ShootFiresABurstAlongTheAimThenWaitsTwoSeconds()
    {
        Assert.Equal("sound: single", Printed(() => Assert.Equal(10, Burst("Fire", 10f / 60f))).Trim());
        Assert.True(Engine.Live.First(o => o.tag == "Fire").GetComponent<Rigidbody2D>().velocity.x > 15f);
        Wait(1f);
        // About 1.67 s after the first shoot, the weapon still gives no shot and no sound; at
        // about 2.07 s it fires a full burst of 50.
        Assert.Equal("", Printed(() => Assert.Equal(0, Burst("Fire", 0.5f))));
        Wait(0.4f);
        Assert.Equal(50, Burst("Fire", 1f));
    }

    [Fact]
    public void SwitchCyclesWaterIceFire()
    {
        // Each burst lasts 2.1 s, longer than the 2 s wait, so after every switch comes a full
        // burst: 70 water shots, then 100 ice, then 50 fire.
        Action(1, "Switch").Perform();
        Assert.Equal(70, Burst("Water", 2.1f));
        Action(1, "Switch").Perform();
        Assert.Equal(100, Burst("Ice", 2.1f));
        Action(1, "Switch").Perform();
        Assert.Equal(50, Burst("Fire", 1f));
    }

    [Fact]
    public void ShotsLiveByTypeFadeAndClash()
    {
        float[] lifetimes = { 0.3f, 4f, 2f };
        for (int weapon = 0; weapon < 3; weapon++)
        {
            GameObject shot = Shot(weapon, 20f, 8f);
            int frames = 0;
            // The lifetimes 0.3, 4 and 2 s are 18, 240 and 120 frames, give or take one. A fire
            // shot's green channel is below 0.6 by its 17th frame.
            for (; shot; frames++)
            {
                Engine.Step();
                Assert.True(weapon > 0 || frames != 16 || shot.GetComponent<SpriteRenderer>().color.g < 0.6f);
            }
            Assert.InRange(frames, lifetimes[weapon] * 60f - 1f, lifetimes[weapon] * 60f + 1f);
        }

        // Fire beats ice, ice beats water, water beats fire, and the hitting shot goes on; the ground breaks any.
        foreach ((int winner, int loser) in new[] { (0, 2), (2, 1), (1, 0) })
        {
            GameObject hitting = Shot(winner, 20f + winner, 8f), hit = Shot(loser, 20f + winner, 8f);
            Engine.Step();
            Assert.True(hitting && !hit);
        }
        GameObject grounded = Shot(1, 20f, 0f);
        Engine.Step();
        Assert.False(grounded);
    }

    [Fact]
    public void FireHitRespawnsLocksAndDropsTheFlag()
    {
        Place("Flag 1", -3f, 1f);
        Place("Player 2", -3f, 1f);
        Action(2, "OnShoot").Perform();
        Wait(1f);
        // Player 1's burst hits player 2, who stands on flag 1 at x -3.
        Burst("Fire", 0.3f);
        GameObject player = Find("Player 2");
        Assert.Equal(8f, player.transform.position.x);
        Assert.Equal(0f, player.GetComponent<PlayerController>().moveSpeed);
        Assert.False(player.GetComponent<Collider2D>().enabled);
        Assert.True(player.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal("", Printed(() => Action(2, "OnShoot").Perform()));
        Assert.False(player.GetComponent<PlayerController>().PlayerHasFlag());
        Assert.Equal(-14f, Find("Flag 1").transform.position.x);
        // Neither player 2's own reload nor a jump ends the lock.
        Action(2, "Jump").Perform();
        Wait(1f);
        Assert.Equal(new Vector3(8f, 1f), player.transform.position);
        // About 2.3 s have passed since player 2's own shot, so this silence comes from the lock.
        Assert.Equal("", Printed(() => Action(2, "OnShoot").Perform()));
        Wait(1f);
        Assert.Equal(5f, player.GetComponent<PlayerController>().moveSpeed);
        Assert.True(player.GetComponent<Collider2D>().enabled);
        Assert.False(player.GetComponent<Rigidbody2D>().isKinematic);
        Assert.NotEqual("", Printed(() => Action(2, "OnShoot").Perform()));
    }

    [Fact]
    public void IceHitHalvesSpeedForTwoSeconds()
    {
        Place("Player 2", -3f, 1f);
        Action(1, "Switch").Perform();
        Action(1, "Switch").Perform();
        Burst("Ice", 0.2f);
        Assert.Equal(2.5f, Find("Player 2").GetComponent<PlayerController>().moveSpeed);
        Wait(2f);
        Assert.Equal(5f, Find("Player 2").GetComponent<PlayerController>().moveSpeed);

        // An ice slow ending during a fire respawn keeps the player locked.
        Shot(2, -3f, 1f);
        Wait(1f);
        Shot(0, -3f, 1f);
        Wait(1.5f);
        Assert.Equal(0f, Find("Player 2").GetComponent<PlayerController>().moveSpeed);
    }
}
