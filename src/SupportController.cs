/*
 * Wires the support panel's buttons. The three purchase buttons and restore call the IAP
 * singleton, and when a call returns false a headerless message box says the store is busy. The
 * close button and the Escape key both despawn the panel through its LayerAnimationController.
 */
using UnityEngine;
using UnityEngine.UI;

public class SupportController : SingletonObject<SupportController>
{
    public Button b1;
    public Button b2;
    public Button b3;
    public Button restore;
    public Button close;

    public LayerAnimationController animManager;

    void ShowAIAPNotReadyMsgBox()
    {
        SingletonObject<MessageBox>.Instance.Init(MSG_TYPE.NO_HEADER, "Spooqs, IAP is busy... promise you'll come back later?", null);
    }

    void OnB1()
    {
        // A false return is read as the store not being ready; on true, whatever follows is left
        // to IAP.
        if(!Singleton<IAP>.Instance.BuyProduct1())
        {
            ShowAIAPNotReadyMsgBox();
        }
    }

    void OnB2()
    {
        if (!Singleton<IAP>.Instance.BuyProduct2())
        {
            ShowAIAPNotReadyMsgBox();
        }
    }

    void OnB3()
    {
        if (!Singleton<IAP>.Instance.BuyProduct3())
        {
            ShowAIAPNotReadyMsgBox();
        }
    }

    void OnRestore()
    {
        if (!Singleton<IAP>.Instance.RestorePurchases())
        {
            ShowAIAPNotReadyMsgBox();
        }
    }

    void OnClose()
    {
        animManager.Despawn();
    }

    void Start()
    {
        b1.onClick.AddListener(OnB1);
        b2.onClick.AddListener(OnB2);
        b3.onClick.AddListener(OnB3);
        restore.onClick.AddListener(OnRestore);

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
