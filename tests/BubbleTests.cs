/*
 * Checks that the spawner places, sizes and pops bubbles, and how ice and fire shots change them.
 * Bubble copies the spawner's own prefab at a point and Shot puts a shot on it, so each effect is
 * seen after one Engine.Step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BubbleTests : SceneTest
{
    private static GameObject Bubble(float x, float y)
    {
        return Object.Instantiate(Find("Bubble Spawner").GetComponent<BubbleSpawnScript>().bubble, new Vector3(x, y, 0f), Quaternion.identity);
    }

    [Fact]
    public void BubblesSpawnAcrossTheSpawnerAndPopInTheirLastSecond()
    {
        // The prefab is changed before the first spawn, so the one bubble found after 1 s lives 2
        // s.
        Find("Bubble Spawner").GetComponent<BubbleSpawnScript>().bubble.GetComponent<BubbleScript>().maxLivetime = 2f;
        Wait(1f);
        GameObject bubble = Engine.Live.Single(o => o.GetComponent<BubbleScript>());
        Assert.InRange(bubble.transform.position.x, -8f, 8f);
        Assert.InRange(bubble.transform.localScale.x, 0.2f, 1.2f);
        Animator animator = bubble.GetComponentInChildren<Animator>();
        int frames = 0, popping = -1;
        // Steps until the bubble is destroyed: 2 s at 60 frames a second allows at most 121
        // frames, and the popping trigger must first appear within the last 61.
        for (; bubble; frames++)
        {
            Engine.Step();
            if (popping < 0 && animator.triggers.Contains("popping"))
            {
                popping = frames;
            }
        }
        Assert.InRange(frames, 1, 121);
        Assert.InRange(frames - popping, 1, 61);
    }

    [Fact]
    public void IceFreezesAndFireBurnsOrBreaks()
    {
        GameObject frozen = Bubble(20f, 3f), burning = Bubble(25f, 3f);
        Shot(2, 20f, 3f);
        Shot(0, 25f, 3f);
        Engine.Step();
        Assert.Equal(6, frozen.layer);
        Assert.Null(frozen.GetComponent<Rigidbody2D>());
        Assert.Equal(Color.cyan, frozen.GetComponent<SpriteRenderer>().color);
        Assert.Equal(8, burning.layer);
        Assert.Equal(Color.red, burning.GetComponent<SpriteRenderer>().color);
        Assert.True(burning.GetComponent<Collider2D>().isTrigger);

        // Player 1 lands on the frozen bubble; player 2 falls into the burning one and is launched.
        Place("Player 1", 20f, 5f);
        Place("Player 2", 25f, 4.2f);
        Engine.Step();
        Assert.Equal(10f, Find("Player 2").GetComponent<Rigidbody2D>().velocity.y);
        Wait(2f);
        Assert.False(burning);
        Assert.InRange(Find("Player 1").transform.position.y, 4.49f, 4.51f);
        // About 9.8 s after freezing, the bubble is still there, and 0.3 s later it is gone.
        Wait(7.8f);
        Assert.True(frozen);
        Wait(0.3f);
        Assert.False(frozen);

        // Fire on a bubble that is already frozen breaks it instead of burning it.
        frozen = Bubble(20f, 3f);
        Shot(2, 20f, 3f);
        Engine.Step();
        Shot(0, 20f, 3f);
        Engine.Step();
        Assert.False(frozen);
    }
}
