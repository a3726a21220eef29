/*
 * A plain panel that SetDisplay shows. Backing out hides it and raises the global home event with
 * no arguments.
 */
using UnityEngine;

public class UILevelFactory : MonoBehaviour
{
    #region Unity Interface
    void OnDestroy()
    {

    }

    public void SetDisplay()
    {
        gameObject.SetActive(true);
    }

    public void OnBackEvent()
    {
        gameObject.SetActive(false);

        LMMonoSignleton<GlobalEventManager>.GetInstance().SetEvent((int)GlobalEventDef.EVENT_GLOBAL_HOME, null);
    }
    #endregion
}
