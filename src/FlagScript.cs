/*
 * Once picked up, the flag follows its carrier two units above them until ResetFlag returns it to
 * flagSpawn. Pickup happens when a collider enters the trigger whose tag contains "Player" but
 * differs from the flag's own tag. The player is then marked as carrying, the capture sound plays
 * and GameManagerScript is told.
 */
using System;
using UnityEngine;

public class FlagScript : MonoBehaviour
{
    [SerializeField] private Transform flagSpawn;
    private bool isCaptured;

    private bool _soundPlayed = false; 

    private GameObject player;

    private AudioSource _audioSource;
    [SerializeField] private AudioClip sample;
    
    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isCaptured)
        {
            transform.position = new Vector3(player.transform.position.x, player.transform.position.y + 2, player.transform.position.z);
        }
    }
    
    private void OnTriggerEnter2D(Collider2D collision)
    {

        if(collision.gameObject.tag.Contains("Player") && !collision.gameObject.tag.Equals(gameObject.tag))
        {
            isCaptured = true;
            player = collision.gameObject;
            player.GetComponent<PlayerController>().PlayerHasFlagSwitch(true);
            
            // Only ResetFlag clears _soundPlayed, so repeat trigger entries while the flag is
            // captured stay silent.
            if (!_soundPlayed)
            {
                _audioSource.PlayOneShot(sample); // FLAG Captured sound.
                _soundPlayed = true;
            }

            GameManagerScript.Instance.HasCaptured();
        }
    }

    public void ResetFlag()
    {
        isCaptured = false;
        transform.position = flagSpawn.position;
        _soundPlayed = false;
    }

    public void SetCaptured(bool isCaptured)
    {
        this.isCaptured = isCaptured;
    }
}
