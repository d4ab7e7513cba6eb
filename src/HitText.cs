/*
 * Shows a gained score as "+N" in a child text element.
 */
using UnityEngine;
using TMPro;

public class HitText : MonoBehaviour {
    TextMeshProUGUI txt;

    public void Init(int score)
    {
        txt = GetComponentInChildren<TextMeshProUGUI>();
        txt.text = "+"+score;
    }
}
