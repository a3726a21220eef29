/*
 * Once, at Start, sets the UILabel on this object to the LocManager text for mLocID, and does
 * nothing if there is no label.
 */
using UnityEngine;

public class LMLocLabelScript : MonoBehaviour {

	public enLanguage mLocID;
    void Start()
    {
        SetDisplay();
    }

	void SetDisplay()
	{
		UILabel lbl = transform.GetComponent<UILabel> ();

		if (lbl != null) {
            lbl.text = LMMonoSignleton<LocManager>.GetInstance().GetText(mLocID);
		}
	}
}
