using UnityEngine;
using Xunit;

// The stand-in's scene, time and input are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SpawnerTests
{
    [Fact]
    public void SpawnerFillsItsBoxWithBubblesAndFish()
    {
        Engine.Reset();
        Random.InitState(1);
        GameObject spawnerObject = Level.Make("Spawner", null, 0, -20);
        spawnerObject.AddComponent<Collider2D>().size = new Vector2(20, 10);
        BubbleSpawner spawner = spawnerObject.AddComponent<BubbleSpawner>();
        spawner.bubbleAmount = 10;
        spawner.fishAmount = 3;
        spawner.Bubbles = Level.Bubble();
        spawner.fishTank = Level.Fish();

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
            Assert.Equal((int)Mathf.Round(scale) * 2, bubble.worth);
            Assert.Same(bubble.GetComponent<Rigidbody2D>(), bubble.rigi);
        }
    }
}
