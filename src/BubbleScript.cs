/*
 * Gives each bubble a random lifespan, counts it down every frame and destroys the bubble when it
 * reaches zero, setting the "popping" animation trigger during its last second. Collisions change
 * its state. Ice removes its Rigidbody2D, tints it and moves it to layer 6 with ten seconds left.
 * Fire does the same for a bubble not on layer 6, but moves it to layer 8 with two seconds left
 * and a trigger collider. Fire destroys a layer 6 bubble at once.
 */
using UnityEngine;

public class BubbleScript : MonoBehaviour
{
    public GameObject sprite;
    public float maxLivetime = 30f;
    private float lifetime;
    private Rigidbody2D _rb;
    private SpriteRenderer _renderer;
    private CircleCollider2D _circleCollider;
    private Animator _animator;

    // Start is called before the first frame update
    void Start()
    {
        if (_rb == null)
        {
            _rb = GetComponent<Rigidbody2D>();
        }

        _renderer = GetComponent<SpriteRenderer>();
        _circleCollider = GetComponent<CircleCollider2D>();
        // Random.value lies between 0 and 1, so lifetimes spread from 0 to maxLivetime; with 30
        // and a roll of 0.5 the bubble lives 15 seconds.
        lifetime = maxLivetime * Random.value;
        _animator = sprite.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        lifetime -= Time.deltaTime;

        if (lifetime < 1f)
        {
            // This runs on every frame of the last second, not just once.
            _animator.SetTrigger("popping");
        }
        if (lifetime <= 0f)
        {
            PopBubble(false);
        }
    }

    void PopBubble(bool spawnChild)
    {
        if (spawnChild)
        {
            int sides = 6;

            for (int i = 0; i < sides; i++)
            {
                GameObject obj = Instantiate(gameObject);
                obj.transform.localScale = gameObject.transform.localScale * 0.3f;
                Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();
                if (rb != null)
                {
                    float angle = (float)i / sides * 2 * Mathf.PI;

                    rb.AddForce(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * 3, ForceMode2D.Impulse);

                    Destroy(obj, 0.5f);
                }
            }
        }
        Destroy(gameObject);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "Ice")
        {
            Destroy(_rb);
            _renderer.color = Color.cyan;
            sprite.GetComponent<SpriteRenderer>().color = new Color(119f / 255f, 255f / 255f, 252f / 255f, 230f / 255f);
            gameObject.layer = 6; // Ice Bubble
            lifetime = 10f;
        }

        if(col.gameObject.tag == "Fire" && gameObject.layer != 6)
        {
            Destroy(_rb);
            _renderer.color = Color.red;
            sprite.GetComponent<SpriteRenderer>().color = new Color(255f / 255f, 109f / 255f, 103f / 255f, 230f / 255f);
            gameObject.layer = 8; // Fire Bubble
            lifetime = 2f;
            // As a trigger the bubble stops blocking, and PlayerController launches players who
            // enter layer 8 upward.
            _circleCollider.isTrigger = true;
        }

        if (col.gameObject.tag == "Fire" && gameObject.layer == 6)
        {
            Destroy(gameObject);
        }
    }
}
