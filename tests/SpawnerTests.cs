using System.Linq;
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
        GameObject bubble = new GameObject("Bubble");
        bubble.tag = "Bubbles";
        BubbleCode bubbleCode = bubble.AddComponent<BubbleCode>();
        bubbleCode.rigi = bubble.AddComponent<Rigidbody2D>();
        bubble.AddComponent<Collider2D>();
        bubble.SetActive(false);
        GameObject fish = new GameObject("Fish");
        DarkCivilian civilian = fish.AddComponent<DarkCivilian>();
        civilian.fishSprite = fish.AddComponent<SpriteRenderer>();
        civilian.rigi = fish.AddComponent<Rigidbody2D>();
        fish.AddComponent<Collider2D>();
        fish.SetActive(false);
        GameObject spawnerObject = new GameObject("Spawner");
        spawnerObject.transform.position = new Vector3(0, -20);
        spawnerObject.AddComponent<Collider2D>().size = new Vector2(20, 10);
        BubbleSpawner spawner = spawnerObject.AddComponent<BubbleSpawner>();
        spawner.bubbleAmount = 10;
        spawner.fishAmount = 3;
        spawner.Bubbles = bubble;
        spawner.fishTank = fish;

        Engine.Run(0.1f);

        BubbleCode[] bubbles = Object.FindObjectsOfType<BubbleCode>();
        Assert.Equal(10, bubbles.Length);
        Assert.Equal(3, Object.FindObjectsOfType<DarkCivilian>().Length);
        foreach (BubbleCode b in bubbles)
        {
            Vector3 position = b.transform.position;
            float scale = b.transform.localScale.x;
            Assert.InRange(position.x, -10, 10);
            Assert.InRange(position.y, -25, -15);
            Assert.InRange(scale, 1, 6);
            Assert.Equal((int)Mathf.Round(scale) * 2, b.worth);
            Assert.Same(b.GetComponent<Rigidbody2D>(), b.rigi);
        }
    }
}
