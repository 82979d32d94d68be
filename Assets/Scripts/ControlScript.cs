/*
 * Fades this object's CanvasGroup toward alpha 0 (StartFade(true)) or 1 (StartFade(false)),
 * cancelling any running fade first; if alpha already matches, Next(false) is broadcast to this
 * object and its children instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ControlScript : MonoBehaviour
{
    CanvasGroup cg;
    void Start() {
        cg = GetComponent<CanvasGroup>();
    }

    public void StartFade(bool o) {
        StopAllCoroutines();
        StartCoroutine(Fade(o));
    }
    IEnumerator Fade(bool o) {
        int new_alpha = o ? 0 : 1;
        if(cg.alpha != new_alpha) {
            while(cg.alpha != new_alpha) {
                cg.alpha = Mathf.MoveTowards(cg.alpha, new_alpha, Time.deltaTime * 10);
                yield return null;
            }
        } else {
            BroadcastMessage("Next", false);
        }
    }
}
