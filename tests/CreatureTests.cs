/*
 * Checks the level's creatures and a camera follower: each test starts from the freshly built
 * level, finds or instantiates objects, advances time with Engine.Run or Engine.Step and asserts
 * on positions, velocities, scales and animator flags. Counts rely on FindObjectsOfType skipping
 * inactive and destroyed objects.
 */
using UnityEngine;
using Xunit;

public class CreatureTests : LevelTest
{
    [Fact]
    public void SpawnerFillsItsBoxWithBubblesAndFish()
    {
        BubbleSpawner spawner = Find<BubbleSpawner>();
        spawner.bubbleAmount = 10;
        spawner.fishAmount = 3;
        Engine.Run(0.1f);

        BubbleCode[] bubbles = Object.FindObjectsOfType<BubbleCode>();
        Assert.Equal(10, bubbles.Length);
        Assert.Equal(3, Object.FindObjectsOfType<DarkCivilian>().Length);
        foreach (BubbleCode bubble in bubbles)
        {
            Vector3 position = bubble.transform.position;
            float scale = bubble.transform.localScale.x;
            Assert.InRange(position.x, -10, 10);
            Assert.InRange(position.y, -25, -15);
            Assert.InRange(scale, 1, 6);
            // Worth is twice the rounded scale: scale 3.4 rounds to 3, so that bubble must be
            // worth 6.
            Assert.Equal((int)Mathf.Round(scale) * 2, bubble.worth);
            // Holds only because Instantiate remaps the clone's references onto its own components
            // rather than leaving them on the template's.
            Assert.Same(bubble.GetComponent<Rigidbody2D>(), bubble.rigi);
        }
    }

    [Fact]
    public void CiviliansSwimAwayFromTheMiddleAndTurnAtTheirBounds()
    {
        GameObject template = Find<BubbleSpawner>().fishTank;
        DarkCivilian right = Spawn(template, 1, -30).GetComponent<DarkCivilian>();
        DarkCivilian left = Spawn(template, -1, -30).GetComponent<DarkCivilian>();
        // The fish spawned at x = 1 must now move toward negative x with x scale 1, and the one at
        // x = -1 toward positive x with scale -1, so the sign of the scale follows the heading.
        Engine.Run(0.5f);
        Assert.True(right.rigi.velocity.x < 0);
        Assert.Equal(1, right.transform.localScale.x);
        Assert.True(left.transform.position.x > -1);
        Assert.Equal(-1, left.transform.localScale.x);
        // Each fish is set just inside the side it was heading for, so the next half second must
        // turn both and flip their scales.
        right.transform.position = new Vector3(-8.99f, -30);
        left.transform.position = new Vector3(9.99f, -30);
        Engine.Run(0.5f);
        Assert.True(right.rigi.velocity.x > 0);
        Assert.Equal(-1, right.transform.localScale.x);
        Assert.Equal(1, left.transform.localScale.x);
        // One more step shows the second fish really travelling back toward negative x, not only
        // flipped.
        float x = left.transform.position.x;
        Engine.Step();
        Assert.True(left.transform.position.x < x);
    }

    [Fact]
    public void JellyfishDriftsDownThenUpWithinItsExtents()
    {
        Jellyfish jelly = Find<Jellyfish>();
        float start = jelly.transform.position.y, lowest = start;
        bool rose = false;
        // Two hundred runs of 0.1 seconds cover 20 seconds; the InRange pairs below read extents
        // as max x, min x, max y, min y.
        for (int i = 1; i <= 200; i++)
        {
            Engine.Run(0.1f);
            Vector3 position = jelly.transform.localPosition;
            Assert.InRange(position.x, jelly.extents[1], jelly.extents[0]);
            Assert.InRange(position.y, jelly.extents[3], jelly.extents[2]);
            rose |= position.y > lowest + 1;
            lowest = System.Math.Min(lowest, position.y);
            // From the 20th run on, two seconds in, the child animator's swim flag must stay set.
            Assert.True(i < 20 || jelly.transform.GetChild(0).GetComponent<Animator>().GetBool("swim"));
        }
        Assert.True(lowest < start - 5);
        Assert.True(rose);
    }

    [Fact]
    public void RiseArmRollsAnAttackEveryFourSecondsUntilTheFightEnds()
    {
        Animator rise = Arm("riseArm"), other = Arm("riseArm"), left = Arm("coverArm-left"), right = Arm("coverArm-right");
        Engine.Step();
        foreach (Animator arm in new[] { rise, other, left })
        {
            arm.SendMessage("BeginFight", null);
        }
        // The second rise arm is told the fight ended right after it began, so it must not raise,
        // and the cover arm must not raise at all.
        other.SendMessage("EndFight", null);
        Engine.Step();
        Assert.True(rise.GetBool("Rise"));
        Assert.False(other.GetBool("Rise"));
        Assert.False(left.GetBool("Rise"));
        // After four more seconds the flag is clear, and the very next step sets it again.
        Engine.Run(4);
        Assert.False(rise.GetBool("Rise"));
        Engine.Step();
        Assert.True(rise.GetBool("Rise"));

        left.SendMessage("CoverEyes", null);
        right.SendMessage("CoverEyes", null);
        left.SendMessage("UncoverEyes", null);
        Assert.True(left.GetBool("cover-left") && left.GetBool("uncover-left") && right.GetBool("cover-right"));
        Assert.False(left.GetBool("cover-right") || right.GetBool("cover-left"));
    }

    /// <summary>
    /// A chance of 100 makes every roll an attack, and the tag is all that differs between the arms
    /// built here.
    /// </summary>
    static Animator Arm(string tag)
    {
        GameObject arm = Level.Make("Arm", null, 0, 20);
        arm.tag = tag;
        arm.AddComponent<Arm>().chanceOfHandAttack = 100;
        return arm.AddComponent<Animator>();
    }

    [Fact]
    public void CameraControllerFollowsItsTargetWithinLimits()
    {
        CameraController follower = Level.Make("Follower", null, 0, 0).AddComponent<CameraController>();
        follower.target = ship.transform;
        follower.speed = 10;
        // Limits read as min x, max x, max y, min y: each table row is the ship's x and y, then
        // the follower's place after two seconds, so y -1 is held at -3, y -40 at -20, and x 10 or
        // -10 at 2 or -2.
        follower.limits = new float[] { -2, 2, -3, -20 };
        float[,] targetThenPlace = { { 0, -5, 0, -5 }, { 0, -1, 0, -3 }, { 0, -40, 0, -20 }, { 10, -20, 2, -20 }, { -10, -20, -2, -20 } };
        for (int i = 0; i < targetThenPlace.GetLength(0); i++)
        {
            ship.transform.position = new Vector3(targetThenPlace[i, 0], targetThenPlace[i, 1]);
            Engine.Run(2);
            Assert.Equal(new Vector3(targetThenPlace[i, 2], targetThenPlace[i, 3]).ToString(), follower.transform.position.ToString());
        }
    }
}
