/*
 * Closes the credits screen through its animation controller when the close button is clicked or
 * Escape is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsController : SingletonObject<CreditsController>
{
    public Button close;
    public LayerAnimationController animManager;

    void OnClose()
    {
        animManager.Despawn();
    }

    void Start()
    {
        close.onClick.AddListener(OnClose);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClose();
        }
    }
}
