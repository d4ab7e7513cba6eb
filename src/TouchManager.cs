using UnityEngine;

public class TouchManager : MonoBehaviour
{
    /// <summary>
    /// A touch during play goes to the collider under it as OnClicked; a touch on nothing is a miss.
    /// </summary>
    void Update()
    {
        if (!Input.GetMouseButtonDown(0) || !GameManager.Instance.isPlaying || GameManager.Instance.IsPaused || GameManager.Instance.isGettingRandomMonster)
            return;

        Collider2D hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        if (hit != null)
            hit.SendMessage("OnClicked");
        else
            GameManager.Instance.MissedOne();
    }
}
