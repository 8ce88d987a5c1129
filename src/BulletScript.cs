/*
 * Gives each bullet a lifetime chosen by its tag, fades Fire bullets from yellow to orange as they
 * age, and destroys each bullet when its time runs out. A hit on layer 10 respawns the player for
 * Fire and drops any carried flag through GameManagerScript; for Ice it slows the player. On layer
 * 7 each element destroys the one it beats and the bullet survives; any other hit destroys the
 * bullet.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    
    private float maxLifetime = 2f;
    private float lifetime;

    private void Start()
    {
        lifetime = maxLifetime;
    
        if (gameObject.tag.Equals("Fire"))
        {
            // Both fields change, so the colour ratio in Update starts at exactly 1.
            lifetime = maxLifetime = 0.3f;
        }
        else if (gameObject.tag.Equals("Ice"))
        {
            lifetime = maxLifetime = 2f;
        }
        else if (gameObject.tag.Equals("Water"))
        {
            lifetime = maxLifetime = 4f;
        }
    }

    private void Update()
    {
        lifetime -= Time.deltaTime;

        if (gameObject.tag.Equals("Fire"))
        {
            // The ratio falls from 1 to 0: with 0.15 of 0.3 seconds left, the colour is halfway
            // between yellow and orange.
            Color color = Color.Lerp(new Color(1f, 0.5f, 0f, 1f), Color.yellow, lifetime / maxLifetime);
            GetComponent<SpriteRenderer>().color = color;
        }

        if (lifetime <= 0f)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer.Equals(10)) // player layer
        {
            PlayerController playerController = collision.gameObject.GetComponent<PlayerController>();

            if (gameObject.tag.Equals("Fire"))
            {
                ShootingScript script = collision.gameObject.GetComponent<ShootingScript>();
                playerController.Respawn(script);

                if (playerController.PlayerHasFlag())
                {
                    Debug.Log("player has flag in bulletscript");
                    GameManagerScript.Instance.HasLostTheFlag(collision.gameObject);
                    playerController.PlayerHasFlagSwitch(false);

                }
            }
            else if (gameObject.tag.Equals("Ice"))
            {
                playerController.SlowPlayer();
            }
        }

        // Fire beats Ice, Ice beats Water and Water beats Fire; every layer 7 branch returns, so
        // those hits never reach the Destroy below.
        if(collision.gameObject.layer.Equals(7))
        {
            if (gameObject.tag.Equals("Fire") && collision.gameObject.tag.Equals("Ice"))
            {
                Destroy(collision.gameObject);
                return;
            }
            else if (gameObject.tag.Equals("Ice") && collision.gameObject.tag.Equals("Water"))
            {
                Destroy(collision.gameObject);
                return;
            }
            else if (gameObject.tag.Equals("Water") && collision.gameObject.tag.Equals("Fire"))
            {
                Destroy(collision.gameObject);
                return;
            }
            return;
        }

        Destroy(gameObject);
    }
}
