using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Scene singleton that spawns players, returns flags and handles victory and reset.
/// </summary>
public class GameManagerScript : MonoBehaviour
{
    /// <summary>
    /// spawns, players and flags are paired by index 0 and 1.
    /// </summary>
    [SerializeField] private Transform[] spawns;
    [SerializeField] private GameObject[] players;
    [SerializeField] private GameObject[] flags;
    [SerializeField] private GameObject victoryUI;
    [SerializeField] private AudioClip victorySound;

    private bool gameWon;
    private WinnerTextScript _victoryText;
    private AudioSource _audioSource;

    public static GameManagerScript Instance { get; private set; }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            // Destroys only this component on a duplicate, not its GameObject.
            Destroy(this);
        }
        else
        {
            Instance = this;
        }
    }


    private void Start()
    {
        players[0].transform.position = spawns[0].transform.position;
        players[1].transform.position = spawns[1].transform.position;

        // Must be false at start because player reset takes me to win UI. Step1: click continue Step2: game resets
        victoryUI.SetActive(false);
        _victoryText = victoryUI.GetComponentInChildren<WinnerTextScript>();
        
        _audioSource = GetComponent<AudioSource>();
    }

    public void HasCaptured()
    {
    }

    /// <summary>
    /// Returns the flag the given player would carry, the opposite index. Players are matched by
    /// name, so both need distinct names.
    /// </summary>
    public void HasLostTheFlag(GameObject player) // player flags dropped : either player took damage or other player captured enemy flag
    {
        if (player.name == players[0].name)
        {
            flags[1].gameObject.GetComponent<FlagScript>().ResetFlag();
        }
        else
        {
            flags[0].gameObject.GetComponent<FlagScript>().ResetFlag();
        }
    }

    public void CheckForWin(GameObject player)
    {
        // Winning needs the player to hold a flag when entering their goal.
        if (player.GetComponent<PlayerController>().PlayerHasFlag())
        {
            if (player == players[0])
            {
                _victoryText.UpdateTextValue("PLAYER 1 WINS!");
            }
            else
            {
                _victoryText.UpdateTextValue("PLAYER 2 WINS!");
            }

            gameWon = true;
            victoryUI.SetActive(true);
            
            // WIN SOUND!!!! HOO-RAY!!
            _audioSource.PlayOneShot(victorySound);
            
            // Stops time-scaled updates until ResetGame; Update still runs so Return can resume.
            Time.timeScale = 0;
        }
    }


    // not doing coroutine for simplicity and bevause its not needed
    public void ResetGame() // back to game button press
    {
        // Flags reset before the flag state is cleared on players.
        this.players[0].transform.position = spawns[0].transform.position;
        this.players[1].transform.position = spawns[1].transform.position;

        HasLostTheFlag(this.players[0]);
        HasLostTheFlag(this.players[1]);


        players[0].GetComponent<PlayerController>().RemoveFlagFromPlayer();
        players[1].GetComponent<PlayerController>().RemoveFlagFromPlayer();
        // flags are in these two arrays at same positions

        // this ordet is needed
        victoryUI.SetActive(false);
        // Time must restart after the UI is hidden.
        Time.timeScale = 1;
        gameWon = false;
    }

    private void Update()
    {
        // Return only resets once a game is won.
        if (Input.GetKeyDown(KeyCode.Return) && gameWon)
        {
            ResetGame();
        }
    }
}
