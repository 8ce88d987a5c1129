using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShootingTests : SceneTest
{
    // Player 1 aims along the ground to the right: pixel (1000, 225) is world (8, 1).
    public ShootingTests()
    {
        Action(1, "Aim").SetValue(new Vector2(1000f, 225f));
        Engine.Step();
    }

    // Shoots and counts the shots of the burst over the given seconds.
    private static int Burst(int player, string tag, float seconds, out string printed)
    {
        HashSet<GameObject> seen = new HashSet<GameObject>();
        printed = Printed(() => Action(player, "OnShoot").Perform());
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
        Assert.Equal(10, Burst(1, "Fire", 10f / 60f, out string sound));
        Assert.Equal("sound: single", sound.Trim());
        GameObject shot = Engine.Live.First(o => o.tag == "Fire");
        Assert.True(shot.GetComponent<Rigidbody2D>().velocity.x > 15f);
        Assert.True(shot.transform.position.x > -5f);
        Wait(1f);
        Assert.Equal(0, Burst(1, "Fire", 0.5f, out sound));
        Assert.Equal("", sound);
        Wait(0.4f);
        Assert.Equal(50, Burst(1, "Fire", 1f, out sound));
    }

    [Fact]
    public void SwitchCyclesWaterIceFire()
    {
        string[] tags = { "Water", "Ice", "Fire" };
        int[] counts = { 70, 100, 50 };
        for (int weapon = 0; weapon < 3; weapon++)
        {
            Action(1, "Switch").Perform();
            Assert.Equal(counts[weapon], Burst(1, tags[weapon], 2.1f, out _));
        }
    }

    [Fact]
    public void ShotsLiveByTypeAndFireFadesToOrange()
    {
        float[] lifetimes = { 0.3f, 4f, 2f };
        for (int weapon = 0; weapon < 3; weapon++)
        {
            GameObject shot = Shot(weapon, 20f, 8f);
            int frames = 0;
            for (; shot; frames++)
            {
                Engine.Step();
                if (weapon == 0 && frames == 1)
                {
                    Assert.True(shot.GetComponent<SpriteRenderer>().color.g > 0.9f);
                }
                if (weapon == 0 && frames == 16)
                {
                    Assert.True(shot.GetComponent<SpriteRenderer>().color.g < 0.6f);
                }
            }
            Assert.InRange(frames, lifetimes[weapon] * 60f - 1f, lifetimes[weapon] * 60f + 1f);
        }
    }

    [Fact]
    public void ShotsClashAndBreakOnAnythingElse()
    {
        // Fire beats ice, ice beats water, water beats fire; the winner goes on.
        foreach ((int winner, int loser) in new[] { (0, 2), (2, 1), (1, 0) })
        {
            GameObject hitting = Shot(winner, 20f + winner, 8f), hit = Shot(loser, 20f + winner, 8f);
            Engine.Step();
            Assert.True(hitting);
            Assert.False(hit);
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
        Engine.Step();
        Burst(1, "Fire", 0.3f, out _);
        GameObject player = Find("Player 2");
        PlayerController controller = player.GetComponent<PlayerController>();
        Assert.Equal(8f, player.transform.position.x);
        Assert.Equal(0f, controller.moveSpeed);
        Assert.False(player.GetComponent<Collider2D>().enabled);
        Assert.True(player.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal("", Printed(() => Action(2, "OnShoot").Perform()));
        Assert.False(controller.PlayerHasFlag());
        Assert.Equal(new Vector3(-14f, 1f), Find("Flag 1").transform.position);
        Wait(2f);
        Assert.Equal(5f, controller.moveSpeed);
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
        Burst(1, "Ice", 0.2f, out _);
        PlayerController controller = Find("Player 2").GetComponent<PlayerController>();
        Assert.Equal(2.5f, controller.moveSpeed);
        Wait(2f);
        Assert.Equal(5f, controller.moveSpeed);
    }
}
