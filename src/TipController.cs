/*
 * Despawns the tip panel through its LayerAnimationController when the close button is clicked or
 * Escape is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipController : SingletonObject<TipController> {
    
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
