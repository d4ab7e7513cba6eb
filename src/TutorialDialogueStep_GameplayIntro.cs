/*
 * Records in PlayerPrefs, under the class name as 1 or 0, whether the gameplay intro dialogue was
 * acknowledged. OK or Escape sets the flag and despawns the dialogue. The OK button starts
 * listening only three seconds after Start, and Init removes any listeners already attached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialDialogueStep_GameplayIntro : SingletonObject<TutorialDialogueStep_GameplayIntro>
{
    public Button ok;
    public LayerAnimationController animManager;

    public static bool IsCompleted
    {
        get
        {
            return PlayerPrefs.GetInt("TutorialDialogueStep_GameplayIntro", 0) == 1;
        }

        private set
        {
            PlayerPrefs.SetInt("TutorialDialogueStep_GameplayIntro", value ? 1 : 0);
        }
    }
    
    void OnOK()
    {
        IsCompleted = true;
        animManager.Despawn();
    }

    public void Init()
    {
        ok.onClick.RemoveAllListeners();
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(3);
        ok.onClick.AddListener(OnOK);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnOK();
        }
    }


}
