using UnityEngine;

/// <summary>
/// Spawns a bubble every spawnInterval seconds at a random x across this object's width.
/// </summary>
public class BubbleSpawnScript : MonoBehaviour
{
    public float spawnInterval = 0.1f; // in seconds

    public GameObject bubble;
    private float elapsed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        elapsed += Time.deltaTime;

        if (elapsed >= spawnInterval)
        {
            // Spawn object
            GameObject bub = Instantiate(bubble);
            // x is centred on this object, spanning half the x scale either side; y follows the
            // spawner.
            bub.transform.position = new Vector3(transform.position.x + (Random.value * 2 - 1) * transform.localScale.x * 0.5f, transform.position.y, 0f);
            // Uniform scale between 0.2 and 1.2.
            float random = Random.value + 0.2f;
            bub.transform.localScale = new Vector3(random, random, random);
            // Resetting to zero drops leftover time, so at most one bubble spawns per frame.
            elapsed = 0f;
        }
    }
}
