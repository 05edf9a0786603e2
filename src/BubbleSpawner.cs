/*
 * Fills this object's collider area with randomly placed, randomly sized bubbles and fish when the
 * object starts. Start reads the collider's half-extents first, because both spawn loops draw
 * their offsets from them.
 */
using UnityEngine;

public class BubbleSpawner : MonoBehaviour {

    public int bubbleAmount = 100;
    public int fishAmount = 20;
    public GameObject Bubbles;
    public GameObject fishTank;
    private float xSize;
    private float ySize;

	// Use this for initialization
	void Start () {
        Collider2D col = GetComponent<Collider2D>();
        // Half sizes, so offsets in [-xSize, xSize] span the full bounds width around
        // transform.position.
        xSize = col.bounds.size.x / 2;
        ySize = col.bounds.size.y / 2;

        SpawnBubbles();
        SpawnFishes();
    }

    private void SpawnBubbles()
    {
        if (bubbleAmount > 0)
        {
            for (int i = 0; i < bubbleAmount; i++)
            {
                Vector3 randomPos = new Vector3(Random.Range(-xSize, xSize), Random.Range(-ySize, ySize));
                GameObject newBubble = Instantiate(Bubbles, transform.position + randomPos, Quaternion.identity);
                // Uniform scale from 1 to 6; BubbleCode turns the x scale into its worth, giving
                // values from 2 to 12.
                float sizeRand = Random.Range(1f, 6f);
                newBubble.transform.localScale = new Vector3(sizeRand, sizeRand, 1);
            }
        }
    }

    private void SpawnFishes()
    {
        if (fishAmount > 0)
        {
            for (int i = 0; i < fishAmount; i++)
            {
                Vector3 randomPos = new Vector3(Random.Range(-xSize, xSize), Random.Range(-ySize, ySize));
                Instantiate(fishTank, transform.position + randomPos, Quaternion.identity);
            }
        }
    }
}
