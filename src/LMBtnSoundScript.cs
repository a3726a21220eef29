/*
 * Plays the configured mSound through the shared SoundManager when the object is clicked.
 */
using UnityEngine;

public class LMBtnSoundScript : MonoBehaviour {

	public enSound mSound;

	void OnClick()
	{
		LMMonoSignleton<SoundManager>.GetInstance().PlaySoud(mSound);
	}
}
