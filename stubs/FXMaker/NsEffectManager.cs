// Stand-in for FX Maker's NsEffectManager (replayable effect instances); nothing is drawn, so an effect is its object.
using UnityEngine;

public class NsEffectManager
{
    /// <summary>
    /// A copy of the effect prefab, kept inactive until it is run.
    /// </summary>
    public static GameObject CreateReplayEffect(GameObject prefab)
    {
        GameObject effect = Object.Instantiate(prefab);
        effect.SetActive(false);
        return effect;
    }

    /// <summary>
    /// Plays the effect again from its start.
    /// </summary>
    public static void RunReplayEffect(GameObject effect)
    {
        effect.SetActive(false);
        effect.SetActive(true);
    }
}
