// Stand-in for TextMesh Pro's UI text: it holds the text that it would show.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
    }
}
