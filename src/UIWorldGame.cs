/*
 * Screen that shows itself on request and, on back, hides and raises the home event.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIWorldGame : MonoBehaviour
{
    void OnDestroy()
    {

    }

    public void SetDisplay()
    {
        gameObject.SetActive(true);
    }

    public void OnBackEvent()
    {
        // hide
        this.gameObject.SetActive(false);
        // Raised only after hiding, with no payload.
        LMMonoSignleton<GlobalEventManager>.GetInstance().SetEvent((int)GlobalEventDef.EVENT_GLOBAL_HOME, null);
    }
}
