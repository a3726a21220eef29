/*
 * Sets the Text component on the same object once at Start, using the LocManager text for mType.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocTextScript : MonoBehaviour
{
    public enLanguage mType = enLanguage.KEY_GUIDE_END;

    void Start()
    {
        Text pText = GetComponent<Text>();
        if (pText != null)
        {
            pText.text = LocManager.GetInstance().GetText(mType);
        }
    }
}
