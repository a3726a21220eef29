/*
 * Slides one main-menu entry horizontally between an off-screen offset and its resting offset.
 * Init must run before either tween, because it sets the widths and offsets the tweens use.
 * PlayReverse reports completion, but only the Shop entry raises the global animation-finished
 * event, which carries the type that started the close. OnGameMenuItemEvent raises the start-menu
 * event with this item's own type.
 */
using UnityEngine;

public class UIGameMenuItem : MonoBehaviour {

    public enGameMenuItemType mGameMenuItemType;
    public enGameMenuItemType mOpenType;

    private float mStartOffset;
    private float mEndOffset;

	// Use this for initialization
	public void Init() {
        
		// Init sets the sprite to the full screen width in UI units, so LMUITools.Instance must
		// already exist.
		int realWidth = LMUITools.Instance.m_realWidth;
		
		UISprite sprite = transform.GetComponent<UISprite>(); 
		if (sprite != null) {
			sprite.width =realWidth;	
		}
		
		// StartGame, Setting, Rank and Shop enter from the left, one full width off-screen, and
		// rest at 0 (StartGame) or 30. Every other type enters from the right and rests at -30.
		if (mGameMenuItemType == enGameMenuItemType.StartGame||
		    mGameMenuItemType == enGameMenuItemType.Setting||
		    mGameMenuItemType == enGameMenuItemType.Rank||
		    mGameMenuItemType == enGameMenuItemType.Shop)
		{
			mStartOffset = -1.0f*realWidth;
			if(mGameMenuItemType == enGameMenuItemType.StartGame){
				mEndOffset = 0;
			}
			else{
				mEndOffset = 30;
			}
		}
		else
		{
			mStartOffset = 1.0f*realWidth;
			mEndOffset = -30;
		}
		
		transform.localPosition = new Vector3(mStartOffset,transform.localPosition.y,transform.localPosition.z);
	}

    public void PlayForward(enGameMenuItemType openType)
    {
        mOpenType = openType;

        TweenPosition tp = TweenPosition.Begin(gameObject, 0.4f, new Vector3(mStartOffset, transform.localPosition.y, transform.localPosition.z));
        // Entries stagger by enum value: value 0 waits 0.08 s and value 3 waits 0.32 s. Reversing
        // uses 0.04 s steps with no offset, so value 0 leaves at once.
        tp.delay = ((int)mGameMenuItemType+1) * 0.08f;
        tp.style = UITweener.Style.Once;
        tp.to = new Vector3(mEndOffset, transform.localPosition.y, transform.localPosition.z);
    }

    public void PlayReverse(enGameMenuItemType openType)
    {
        mOpenType = openType;
		TweenPosition tp = TweenPosition.Begin(gameObject, 0.4f, new Vector3(mEndOffset, transform.localPosition.y, transform.localPosition.z));
        tp.delay = ((int)mGameMenuItemType) * 0.04f;
        tp.style = UITweener.Style.Once;
        tp.to = new Vector3(mStartOffset, transform.localPosition.y, transform.localPosition.z);
        EventDelegate.Add(tp.onFinished, OnFinished);
    }

    void OnFinished()
    {
        // The Shop entry's finish stands for the whole close animation, so the event is raised
        // just once.
        if (mGameMenuItemType == enGameMenuItemType.Shop)
        {
            EventArgs_EventGameMenuInfo info = new EventArgs_EventGameMenuInfo();
            info.mType = mOpenType;

            LMMonoSignleton<GlobalEventManager>.GetInstance().SetEvent((int)GlobalEventDef.EVENT_GLOBAL_ANIMATION_FINISH, info);
        }
    }

    public void OnGameMenuItemEvent()
    {
        EventArgs_EventGameMenuInfo info = new EventArgs_EventGameMenuInfo();
        info.mType = mGameMenuItemType;

        LMMonoSignleton<GlobalEventManager>.GetInstance().SetEvent((int)GlobalEventDef.EVENT_GLOBAL_STARTGAMEMENU, info);
    }
}
