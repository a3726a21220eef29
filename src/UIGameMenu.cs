/*
 * Animates the main menu. Appear resets every item, slides it in and grows the logo from zero, and
 * Disappear slides the items out and shrinks the logo. The border sprites fade separately through
 * BorderDisappear and BorderAppear.
 */
using UnityEngine;

public class UIGameMenu : MonoBehaviour {
	public UISprite[] mBorders;
	public UIGameMenuItem[] mUIGameMenuItemArray;
	public GameObject mLogo;

    void OnDestroy()
    {
        for (int iIndex = 0; iIndex < mUIGameMenuItemArray.Length; iIndex++)
        {
            mUIGameMenuItemArray[iIndex] = null;
        }
        mUIGameMenuItemArray = null;

        for (int iIndex = 0; iIndex < mBorders.Length; iIndex++)
        {
            mBorders[iIndex] = null;
        }
        mBorders = null;

        mLogo = null;
    }

	public void Appear(enGameMenuItemType openType)
	{
		for (int i = 0; i < mUIGameMenuItemArray.Length; i++)
		{
			mUIGameMenuItemArray[i].Init();
			mUIGameMenuItemArray[i].PlayForward(openType);
		}
	 
		mLogo.transform.localScale = new Vector3(0f,0f,0f);
		// The logo is forced to scale 0 first, then grows to 1 over 0.4 s after a 0.4 s delay.
		TweenScale sa = TweenScale.Begin(mLogo,0.4f,new Vector3(0,0,0));
		sa.delay = 0.39999998f;
		sa.style = UITweener.Style.Once;
		sa.to = new Vector3(1,1,1);
	}

	public void BorderDisappear()
	{
		for(int index =0;index<mBorders.Length;index++){
			// Begin starts each border at alpha 1 and the target is then set to 0, so each border
			// fades out over 0.2 s.
			TweenAlpha lineW = TweenAlpha.Begin( mBorders[index].gameObject, 0.2f, 1);
			lineW.style = UITweener.Style.Once;
			lineW.to =0;
		}
	}

	public void Disappear(enGameMenuItemType openType)
	{
		for (int i = 0; i < mUIGameMenuItemArray.Length; i++)
		{
			mUIGameMenuItemArray[i].PlayReverse(openType);
		}
		mLogo.transform.localScale = new Vector3(1f,1f,1f);
		// The logo shrinks from 1 to 0 over 0.4 s after a 0.08 s delay.
		TweenScale sa = TweenScale.Begin(mLogo,.4f,new Vector3(1,1,1));
		sa.delay = 0.08f;
		sa.style = UITweener.Style.Once;
		sa.to = new Vector3(0,0,0);
	}

	public void BorderAppear()
	{
		for(int index =0;index<mBorders.Length;index++){
			// Only the target alpha 1 is given, so each border fades from its current alpha up to
			// fully opaque.
			TweenAlpha lineW = TweenAlpha.Begin( mBorders[index].gameObject, 0.2f, 1);
			lineW.style = UITweener.Style.Once;
		}
	}
}
