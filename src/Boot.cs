/*
 * Switches the game's screens in response to global events. Awake subscribes five handlers, then
 * initialises game resources and puzzles, and Start shows the menu. HandleStartGameMenuEvent and
 * HandleAnimationFinishEvent both read a menu item type from their argument: the first passes it
 * to the menu's Disappear, and the second uses it to pick which panel to display. Start and
 * several handlers use the panel fields without a null check, so those fields must be assigned
 * before they run.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏启动器
/// </summary>
public class Boot : LMMonoSignleton<Boot>
{
    public UIGameMenu       mUIGameMenu;   //游戏菜单对象
    public UIGamePanel      mUIGamePanel;  //游戏面板对象
    public UIOperTips       mUIOperTips;   //操作说明对象
    public UIResultTips     mUIResultTips; //战绩对象
    public UIInfoTips       mUIInfoTips;   //游戏介绍对象
    public UISettingTips    mUISettingTips;//设置对象
    public UISolvingTool    mUISolvingTool;//选关对象
    public UILevelFactory   mUILevelFactory;//生成对象
    public UIWorldGame      mUIWorldGame;    //排行榜对象
    public UIStudyBase      mUIStudyBase;    //学习模式对象

    bool            mTest;

    public Boot()
    {
    }

    //============================================================================================
    //Unity 生命周期
    //============================================================================================
    void OnDestroy()
    {
        //清空事件
        if(GlobalEventManager.GetInstanceWithoutCreate() != null)
        {
            // Uses GetInstanceWithoutCreate so teardown never creates a new manager GameObject.
            // Each removal must match a subscription in Awake, or the handler of a destroyed Boot
            // stays attached to that event.
            GlobalEventManager.GetInstanceWithoutCreate().UnSubscribeEvent((int)GlobalEventDef.EVENT_GLOBAL_ENTER_STARTGAMEMENU, HandleEnterStartGameMenuEvent);
            GlobalEventManager.GetInstanceWithoutCreate().UnSubscribeEvent((int)GlobalEventDef.EVENT_GLOBAL_STARTGAMEMENU, HandleStartGameMenuEvent);
            GlobalEventManager.GetInstanceWithoutCreate().UnSubscribeEvent((int)GlobalEventDef.EVENT_GLOBAL_ANIMATION_FINISH, HandleAnimationFinishEvent);
            GlobalEventManager.GetInstanceWithoutCreate().UnSubscribeEvent((int)GlobalEventDef.EVENT_GLOBAL_HOME, HandleHomeEvent);
            GlobalEventManager.GetInstanceWithoutCreate().UnSubscribeEvent((int)GlobalEventDef.EVENT_GLOBAL_NEXT, HandleNextEvent);
        }

        mUIGameMenu         = null;
        mUIGamePanel        = null;
        mUIOperTips         = null;
        mUIResultTips       = null;
        mUIInfoTips         = null;
        mUISettingTips      = null;
        mUISolvingTool      = null;
        mUILevelFactory     = null;
        mUIWorldGame        = null;
        mUIStudyBase        = null;
    }


    // Use this for initialization
    void Awake()
    {
        // Subscribing comes before GameRes.Init and PuzzleManager.Init, and all five subscriptions
        // are removed again in OnDestroy. GetInstance creates the manager if none exists yet.
        GlobalEventManager.GetInstance().SubscribeEvent((int)GlobalEventDef.EVENT_GLOBAL_ENTER_STARTGAMEMENU, HandleEnterStartGameMenuEvent);
        GlobalEventManager.GetInstance().SubscribeEvent((int)GlobalEventDef.EVENT_GLOBAL_STARTGAMEMENU, HandleStartGameMenuEvent);
        GlobalEventManager.GetInstance().SubscribeEvent((int)GlobalEventDef.EVENT_GLOBAL_ANIMATION_FINISH, HandleAnimationFinishEvent);
        GlobalEventManager.GetInstance().SubscribeEvent((int)GlobalEventDef.EVENT_GLOBAL_HOME, HandleHomeEvent);
        GlobalEventManager.GetInstance().SubscribeEvent((int)GlobalEventDef.EVENT_GLOBAL_NEXT, HandleNextEvent);
        GameRes.Init();
        PuzzleManager.GetInstance().Init();
    }

    // Use this for initialization
    void Start()
    {
         // Unity calls Start after the Awake calls of objects loaded with the scene, so handlers
         // are subscribed and resources initialised before the menu first appears.
         mUIGameMenu.Appear(enGameMenuItemType.Deafult);
    }
	
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Both open methods do nothing when their panel is unassigned.
    /// </summary>
    public void     OpenOperTips()
    {
        if(mUIOperTips != null)
        {
            mUIOperTips.SetDisplay();
        }
    }

    public void OpenResultTips()
    {
        if (mUIResultTips != null)
        {
            mUIResultTips.SetDisplay();
        }
    }

    #region 事件处理回调函数
    private void HandleEnterStartGameMenuEvent(int iEventID, object args)
    {
        mUIGameMenu.Appear(enGameMenuItemType.Deafult);
    }
    /// <summary>
    /// Every listed menu item type gets the same call, passing the type on to Disappear. Any other
    /// value, such as Deafult, is ignored. The argument must be an EventArgs_EventGameMenuInfo, or
    /// the cast throws.
    /// </summary>
    private void HandleStartGameMenuEvent(int iEventID, object args)
    {
        EventArgs_EventGameMenuInfo info = (EventArgs_EventGameMenuInfo)args;
        switch (info.mType)
        {
            case enGameMenuItemType.StartGame:
                mUIGameMenu.Disappear(info.mType);
                break;
            case enGameMenuItemType.Info:
                mUIGameMenu.Disappear(info.mType);
                break;
            case enGameMenuItemType.Setting:
                mUIGameMenu.Disappear(info.mType);
                break;
            case enGameMenuItemType.Evaluate:
                mUIGameMenu.Disappear(info.mType);
                break;
            case enGameMenuItemType.Rank:
                mUIGameMenu.Disappear(info.mType);
                break;
            case enGameMenuItemType.Achievement:
                mUIGameMenu.Disappear(info.mType);
                break;
            case enGameMenuItemType.Shop:
                mUIGameMenu.Disappear(info.mType);
                break;
        }
    }

    /// <summary>
    /// Returns to the menu by hiding the game panel and then showing the menu with the Deafult
    /// type. Each step is skipped if its reference is null.
    /// </summary>
    private void HandleHomeEvent(int iEventID, object args)
    {
        if (mUIGamePanel != null)
        {
            mUIGamePanel.Hidden();
        }
        if (mUIGameMenu != null)
        {
            mUIGameMenu.Appear(enGameMenuItemType.Deafult);
        }
    }

    private void HandleNextEvent(int iEventID, object args)
    {
        if (mUIGamePanel != null)
        {
            mUIGamePanel.SetDisplay();
        }
    }

    /// <summary>
    /// Maps the same menu item type to a panel. For example, StartGame shows mUIGamePanel and Info
    /// shows mUIStudyBase. Types that are not listed do nothing.
    /// </summary>
    private void HandleAnimationFinishEvent(int iEventID, object args)
    {
        EventArgs_EventGameMenuInfo info = (EventArgs_EventGameMenuInfo)args;
        switch (info.mType)
        {
            case enGameMenuItemType.StartGame:
                mUIGamePanel.SetDisplay();
                break;
            case enGameMenuItemType.Info:
                mUIStudyBase.SetDisplay();
                break;
            case enGameMenuItemType.Setting:
                mUILevelFactory.SetDisplay();
                break;
            case enGameMenuItemType.Evaluate:
                mUISolvingTool.SetDisplay();
                break;
            case enGameMenuItemType.Rank:
                mUIWorldGame.SetDisplay();
                break;
            case enGameMenuItemType.Achievement:
                mUISettingTips.SetDisplay();
                break;
            case enGameMenuItemType.Shop:
                mUIInfoTips.SetDisplay();
                break;
        }
    }
    #endregion
}
