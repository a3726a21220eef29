/*
 * Reports pointer clicks from Unity's event system. Get reuses the object's listener or adds one.
 * Each click then passes that same object to onClick when a handler is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 点击监听：挂在对象上，点击时把被点的对象交给 onClick。
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
	#region Public Menber
	public delegate void VoidDelegate(GameObject go);
	/// <summary>
	/// Assigning with = replaces an earlier handler, where += keeps several.
	/// </summary>
	public VoidDelegate onClick;
	#endregion

	#region Public Function
	/// <summary>
	/// 取得对象上的监听，没有则添加。
	/// </summary>
	public static EventTriggerListener Get(GameObject go)
	{
		EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
		if (listener == null)
		{
			listener = go.AddComponent<EventTriggerListener>();
		}
		return listener;
	}
	#endregion

	#region Event Function
	public void OnPointerClick(PointerEventData eventData)
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}
	#endregion
}
