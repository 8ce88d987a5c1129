using System;
using UnityEngine;

/// <summary>
/// A player's goal; only a player sharing this goal's tag can trigger a win here.
/// </summary>
public class GoalScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("Yo trigger is here with " + collision.name);
        // Layer 10 and matching tag.
        if (collision.gameObject.layer.Equals(10) && collision.gameObject.tag.Equals(gameObject.tag))
        {
            GameManagerScript.Instance.CheckForWin(collision.gameObject);
        }
    }
}
