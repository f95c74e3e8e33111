/*
 * One energy bar that toggles its own visibility and lights its first amount spot and glow pairs.
 */
using UnityEngine;

public class EvolutionEnergyBar : MonoBehaviour
{
    public GameObject[] LightObjs;
    public GameObject[] SpotObjs;

    public void Visible(bool show)
    {
        this.gameObject.SetActive(show);
    }

    public void ShowLight(int amount)
    {
        // The loop runs over SpotObjs.Length, so LightObjs needs at least as many entries.
        for (int i = 0; i < SpotObjs.Length; i++)
        {
            LightObjs[i].SetActive(i < amount);
            SpotObjs[i].SetActive(i < amount);
        }
    }
}
