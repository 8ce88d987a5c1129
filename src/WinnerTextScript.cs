using TMPro;
using UnityEngine;

/// <summary>
/// Sets the victory text.
/// </summary>
public class WinnerTextScript : MonoBehaviour
{
    private TextMeshProUGUI text;

    private void Awake()
    {
        text = GetComponent<TextMeshProUGUI>();
    }

    public void UpdateTextValue(string newText)
    {
        // text is set in Awake, so it is there while the victory UI is still hidden.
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
