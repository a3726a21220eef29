/*
 * Keeps the local player's profile (nickname, head icon, flag and score) in PlayerPrefs. The
 * constructor loads each value, and each setter updates its field and saves it under the same key.
 * The constructor also fills the rank with a random number drawn from the score band that
 * GetTestScore picks.
 */
using UnityEngine;

public class Actor
{
	public string	mNickName = "Admin";
	public int		mHeadIconID;
	public string 	mFlag = "CN";
	public int		mScore;
	public int		mRank;

	public Actor()
	{
		// Each fallback default matches the field's initializer, so a first run ends with the same
		// values as the declarations.
		mNickName = PlayerPrefs.GetString ("_NICKNAME_", "Admin");
		mHeadIconID = PlayerPrefs.GetInt ("_HEAD_ICON_ID_", 0);
		mFlag = PlayerPrefs.GetString ("_FLAG_", "CN");
		// The score is stored under "_CUR_LEVEL_" and defaults to 1. The rank that follows is
		// Random.Range with an exclusive upper bound: a score of 300 gives a rank from 100000 up
		// to 149999.
		mScore = PlayerPrefs.GetInt ("_CUR_LEVEL_", 1);
		//计算出当前的排名
		mRank = Random.Range((int)GetTestScore().x,(int)GetTestScore().y);
	}

	public void SetHeadIconID(int iHeadIconID)
	{
		mHeadIconID = iHeadIconID;
		PlayerPrefs.SetInt ("_HEAD_ICON_ID_", mHeadIconID);
	}

	public void SetNickName(string strNickName)
	{
		mNickName = strNickName;
		PlayerPrefs.SetString ("_NICKNAME_", mNickName);
	}

	public void SetFlag( string strFlag)
	{
		mFlag = strFlag;
		PlayerPrefs.SetString ("_FLAG_", mFlag);
	}

	public void SetScore(int iScore)
	{
		mScore = iScore;
		PlayerPrefs.SetInt ("_CUR_LEVEL_", mScore);
	}

	public Vector2 GetTestScore()
	{
		Vector2 rTestScore = Vector2.zero;
		// Higher scores get lower bands. Negative scores land in the first branch, and 12000 or
		// more falls through to 200..500.
		if (mScore < 100) 
		{
			rTestScore = new Vector2(170000, 200000);
		} 
		else if (mScore < 250 && mScore >= 100)
		{
			rTestScore = new Vector2(150000, 170000);
		} 
		else if (mScore < 500 && mScore >= 250) 
		{
			rTestScore = new Vector2(100000, 150000);
		} 
		else if (mScore < 1000 && mScore >= 500) 
		{
			rTestScore = new Vector2(40000, 100000);
		} 
		else if (mScore >= 1000 && mScore < 3000) 
		{
			rTestScore = new Vector2(32000, 40000);
		} 
		else if (mScore >= 3000 && mScore < 5000) 
		{
			rTestScore = new Vector2(24000, 32000);
		} 
		else if (mScore >= 5000 && mScore < 7000) 
		{
			rTestScore = new Vector2(16000, 24000);
		} 
		else if (mScore >= 7000 && mScore < 9000) 
		{
			rTestScore = new Vector2(12000, 16000);
		} 
		else if (mScore >= 9000 && mScore < 11000) 
		{
			rTestScore = new Vector2(11000, 12000);
		} 
		else if (mScore >= 11000 && mScore < 12000) 
		{
			rTestScore = new Vector2(1000, 11000);
		} 
		else 
		{
			rTestScore = new Vector2(200, 500);
		}

		return rTestScore;
	}
}
