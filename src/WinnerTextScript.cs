using TMPro;
using UnityEngine;

/// <summary>
/// Sets the victory text.
/// </summary>
public class WinnerTextScript : MonoBehaviour
{
    private TextMeshProUGUI text;

    private void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
    }

    public void UpdateTextValue(string newText)
    {
        // text is set in Start; calls before that only log a warning.
        if (text != null)
        {
            text.text = newText;
        }
        else
        {
            Debug.LogWarning("TextMeshProUGUI reference is missing!");
        }
    }
}
