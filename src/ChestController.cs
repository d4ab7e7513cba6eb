/*
 * Builds and runs the chest screen, which shows one buyable entry for each monster type in
 * UnleashManager. Start waits for the manager, fills allItems with the scene's template entry plus
 * one clone per remaining holder, then sets them all up through RefreshDisplay. Buying in any
 * entry calls RefreshDisplay again. The close button or Escape despawns the screen through its
 * animation controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ChestController : SingletonObject<ChestController>
{
    public Button close;
    public Text gems;
    public ChestItemDisplay item;
    public LayerAnimationController animManager;
    public Transform[] holders;
    public GameObject[] monsterPrefabs;

    List<ChestItemDisplay> allItems = new List<ChestItemDisplay>();

    UnleashMonster[] AllMonsters {	get { return UnleashManager.Instance.allTypesOfMonsters; } }

    void OnClose()
    {
        animManager.Despawn();
    }

    public void RefreshDisplay()
    {
        gems.text = UnleashManager.Instance.SpiritBottles.ToString();
        // Relies on allItems having one entry per monster, which holds only after Start has
        // finished.
        for (int i = 0; i < AllMonsters.Length; i++)
        {
            allItems[i].Init(i);
        }
    }

    IEnumerator Start()
    {
        yield return new WaitUntil(() => UnleashManager.Instance != null);
        if (AllMonsters.Length != holders.Length)
            throw new UnityException(
                string.Format("Total monster type ({0}) does not match the number of holders ({1}).", AllMonsters.Length, holders.Length)
            );
        // The template item serves as entry 0, so holders[0] gets no clone and the loop starts at
        // 1.
        allItems.Add(item);
        for (int i = 1; i < AllMonsters.Length; i++)
        {
            var instance = Instantiate(item, holders[i]);
            allItems.Add(instance);
        }
        RefreshDisplay();

        close.onClick.AddListener(OnClose);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClose();
        }
    }

}
