/*
 * Escape toggles pause: pausing shows the menu and stops scaled time, and resuming hides it and
 * sets timeScale back to 1.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    [SerializeField] private GameObject _pauseMenu;

    private bool isPaused;
    // Start is called before the first frame update
    void Start()
    {
        // The menu starts hidden to match isPaused starting false; otherwise the first Escape
        // would show it again.
        _pauseMenu.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    private void Resume()
    {
        _pauseMenu.SetActive(false);
        Time.timeScale = 1;
        isPaused = false;
    }

    private void Pause()
    {
        _pauseMenu.SetActive(true);
        Time.timeScale = 0;
        isPaused = true;
    }
    
}
