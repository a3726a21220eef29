/*
 * Integer IDs for global events, plus structs that carry each event's payload in the object
 * argument.
 */
using UnityEngine;

// Define Event.
public enum GlobalEventDef
{
	EVENT_GLOBAL_BEGIN = 0,

	// 输入数字
	EVENT_GLOBAL_INPUT_VALUE = 1,
	
	EVENT_GLOBAL_STARTGAMEMENU = 2,
	
	EVENT_GLOBAL_ANIMATION_FINISH = 3,
	
	EVENT_GLOBAL_ENTER_STARTGAMEMENU = 4,

	EVENT_GLOBAL_HOME = 5,

	EVENT_GLOBAL_NEXT = 6,

	EVENT_GLOBAL_LANGUAGE_CHANGE = 7,

	// 是否是笔记模式
	EVENT_GLOBAL_EDITOR_MODE_CHANGE = 8,

	EVENT_GLOBAL_NOTICE_NUMBER = 9,

	EVENT_GLOBAL_GRID_CLICK = 10,

	// 错误次数
	EVENT_GLOBAL_ERROR_COUNT = 11,

	/// <summary>
	/// Sits one above the last real event ID, so keep it last when adding events.
	/// </summary>
	EVENT_GLOBAL_END = 12
};


// Enum define, and here below is some struct to save event parameter. 
struct EventArgs_EventEditorModeChange
{
	public bool mIsEditorMode;
}

/// <summary>
/// Being a struct, it is boxed as a copy when passed as the object argument, so a handler's changes
/// never reach the sender.
/// </summary>
struct EventArgs_EventNoticeNumber
{
	public int iRow;
	public int iCol;
	public int iValue;
}
struct EventArgs_EventGameMenuInfo
{
	public enGameMenuItemType mType;
}
struct EventArgs_EventInfo
{
	public bool bType;
	public int iValue;
	public bool bAddCandidate;
}
struct EventArgs_EventGridClick
{
	public UIGridItem mUIGridItem;
}
