/*
 * Asset holding the tuning values that Settings loads from Resources and exposes as static
 * properties.
 */
using UnityEngine;

public class SettingsScriptableObject : ScriptableObject
{
    /// <summary>
    /// firstWaveColumns, timeToTravelAcrossFirstWave, timeTakenReductionBase and
    /// randomMonsterChance are base values that Settings adjusts by unleash tier; the others are
    /// returned as stored.
    /// </summary>
    public int firstWaveColumns;
    public int columnIncrementPerWave;
    public float timeToTravelAcrossFirstWave;
    public float timeBetweenEachColumn;
    public float timeBetweenEachWave;
    public int speedChangeEveryWave;
    public float timeTakenReductionBase;
    public float timeTakenDecrementReduction;
    public int baseScore;
    public float waveMultiplier;
    public float comboMultiplier;
    public float randomMonsterChance;
    public Color tierOneHalo;
    public Color tierTwoHalo;
    public Color tierThreeHalo;
    public Color tierOneEyes;
    public Color tierTwoEyes;
    public Color tierThreeEyes;
}
