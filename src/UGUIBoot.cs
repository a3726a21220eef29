/*
 * Startup scene script whose Start initializes GameRes and GameManager, then IAP and ads, and only
 * then begins loading UIHome asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UGUIBoot : LMMonoSignleton<UGUIBoot>
{

	#region Public Menber
	#endregion

	#region Private Menber
	#endregion

	#region Unity Function
	void Awake()
	{
	
	}

	void Start ()
	{
		GameRes.Init ();
		GameManager.Init ();
		LMMonoSignleton <IAPManager>.GetInstance ().InitIAP ();
		LMMonoSignleton <AdsManager>.GetInstance ().InitAds ();

		SceneManager.LoadSceneAsync ("UIHome");
	}

	void OnDestroy()
	{
	}
	#endregion

	#region Public Function
	#endregion

	#region Private Function
	#endregion

	#region Event Function
	#endregion
}
