/*
 * One leaderboard row. SetDisplay writes the position followed by a dot, loads head and flag
 * sprites from the entry's mHeadIcon and mFlag, and shows the entry's name and score.
 */
using UnityEngine;
using UnityEngine.UI;
using LMGame;

public class UGUIRankItem : MonoBehaviour
{
	#region Public Menber
	#endregion

	#region Private Menber
	[SerializeField] 
	private Image mHeadImage;
	[SerializeField] 
	private Image mFlagImage;
	[SerializeField] 
	private Text mNameText;
	[SerializeField] 
	private Text mPassCountText;
	[SerializeField] 
	private Text mIndexText;
	#endregion

	#region Unity Function
	void Start ()
	{
	}

	void OnEnable ()
	{
	}

	void OnDisable ()
	{
	}

	void OnDestroy()
	{
		mHeadImage = null;
		mFlagImage = null;
		mNameText = null;
		mPassCountText = null;
	}
	#endregion

	#region Public Function
	public void SetDisplay(int iIndex, RKItem item)
	{
		// Position 3 is shown as "3.".
		mIndexText.text = iIndex.ToString () + ".";

		Sprite headSprite = Resources.Load<Sprite> ("Head/" + item.mHeadIcon);
		mHeadImage.sprite = headSprite;

		// Same Flag/<id>@3x rule as the player's own flag in UGUIRank. If the sprite is missing,
		// Resources.Load returns null and the image is cleared.
		Sprite flagSprite = Resources.Load<Sprite> ("Flag/" + item.mFlag + "@3x");
		mFlagImage.sprite = flagSprite;

		mNameText.text = item.mName;
		// Uses the default integer format, so 12345 shows as 12345 with no separators.
		mPassCountText.text = item.mScore.ToString ();
	}
	#endregion

	#region Private Function
	#endregion

	#region Event Function
	#endregion
}
