/*
 * Singleton dialog that shows a message with either a single OK button or Yes and No buttons, an
 * optional header and a popup sound. Init stores the callbacks. A click hooks the matching
 * callback onto the animation controller's OnEnd and starts its outro. The callback therefore runs
 * when the close animation reaches its end state, just before the controller destroys its
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MessageBox : SingletonObject<MessageBox>
{
    public TextMeshProUGUI msg;
    public Button no;
    public Button yes;
    public Button ok;
    public LayerAnimationController animManager;
    public GameObject[] headers;

    /// <summary>
    /// Set by the first click and reset only in Start, so each box handles one click and ignores
    /// any later clicks while the outro plays.
    /// </summary>
    bool isClicked;

    private event AnimationDelegate OnYes;
    private event AnimationDelegate OnNo;

    private void OnYesButton()
    {
        if (!isClicked)
        {
            isClicked = true;
            // The callback stored at this moment is the one that runs. A null callback adds
            // nothing, so the box simply closes.
            animManager.OnEnd += OnYes;
            animManager.Despawn();
            Singleton<SoundGuy>.Instance.Play(SingletonObject<UnleashManager>.Instance.unleashMsgPopup);
        }
    }

    private void OnNoButton()
    {
        if (!isClicked)
        {
            isClicked = true;
            animManager.OnEnd += OnNo;
            animManager.Despawn();
            Singleton<SoundGuy>.Instance.Play(SingletonObject<UnleashManager>.Instance.unleashMsgPopup);
        }
    }

    private void ToggleHeader(MSG_TYPE msgType)
    {
        for (int i = 0; i < headers.Length; ++i)
        {
            // Example: LUCKY is 0, so headers[0] is shown and every other header is hidden.
            headers[i].SetActive(i == (int)msgType);
        }
    }

    /// <summary>
    /// One-button form. OnNo keeps whatever it held before.
    /// </summary>
    public void Init(MSG_TYPE msgType, string msg, AnimationDelegate onOK)
    {
        this.msg.text = msg;
        OnYes = onOK;
        ok.gameObject.SetActive(true);
        yes.gameObject.SetActive(false);
        no.gameObject.SetActive(false);
        ToggleHeader(msgType);
        Singleton<SoundGuy>.Instance.Play(SingletonObject<UnleashManager>.Instance.unleashMsgPopup);
    }

    /// <summary>
    /// Two-button form; the OK button is hidden.
    /// </summary>
    public void Init(MSG_TYPE msgType, string msg, AnimationDelegate onYes, AnimationDelegate onNo)
    {
        this.msg.text = msg;
        OnYes = onYes;
        OnNo = onNo;
        ok.gameObject.SetActive(false);
        yes.gameObject.SetActive(true);
        no.gameObject.SetActive(true);
        ToggleHeader(msgType);
        Singleton<SoundGuy>.Instance.Play(SingletonObject<UnleashManager>.Instance.unleashMsgPopup);
    }

    private void Start()
    {
        isClicked = false;
        no.onClick.AddListener(OnNoButton);
        yes.onClick.AddListener(OnYesButton);
        // OK reuses the Yes handler, which is why the one-button Init stores its callback in
        // OnYes.
        ok.onClick.AddListener(OnYesButton);
    }
}

/// <summary>
/// The value indexes MessageBox.headers; NO_HEADER selects none of them.
/// </summary>
public enum MSG_TYPE { NO_HEADER = -1, LUCKY, UNLEASH }
