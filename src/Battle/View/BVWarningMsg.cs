/*
 * Shows a boss warning. It stops the music, waits 0.2 s, then shows itself with the boss sound for
 * one second. It then destroys itself, so each instance plays only once.
 */
using Common.Audio;
using System.Collections;
using UnityEngine;

namespace Battle.View
{
    public class BVWarningMsg : BVBaseMsg
    {
        public override IEnumerator Show(object[] param = null)
        {
            PBAudio.StopMusic();
            yield return new WaitForSeconds(0.2f);

            this.gameObject.SetActive(true);
            PBAudio.Play(AudioID.Boss);
            yield return new WaitForSeconds(1f);

            Destroy(this.gameObject);
        }
    }
}
