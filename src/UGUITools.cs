/*
 * Keeps a static stack of UI panels loaded from Resources. Push instantiates a prefab under the
 * scene object named UIRoot and sets its Canvas sorting order one above the top panel's, and Pop
 * destroys and removes the top panel. A panel is stacked only when both the prefab and UIRoot are
 * found; if UIRoot is missing, the instance is still returned but never stacked or popped.
 */
using UnityEngine;
using System.Collections.Generic;

public class UGUITools
{
	static List<GameObject> mUIStack = new List<GameObject>();

	public static string S_MESSAGEBOX			= "UI/MessageBox";


	public static void Pop()
	{
		if (mUIStack.Count > 0) {
			Object.Destroy (mUIStack [mUIStack.Count - 1]);
			mUIStack.RemoveAt (mUIStack.Count - 1);
		}
	}

	public static GameObject Push(string strPath)
	{
		GameObject obj = null;

		GameObject objPrefab = Resources.Load (strPath) as GameObject;
		if (objPrefab != null) {
			obj = Object.Instantiate (objPrefab);
			if (obj != null) {
				GameObject uiRoot = GameObject.Find ("UIRoot");
				if (uiRoot != null) {
					obj.transform.parent = uiRoot.transform;
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

					// The base of 100 is used when the stack is empty or the top panel has no
					// Canvas, giving the new panel 101.
					int sortOrder = 100;
					if (mUIStack.Count > 0) {
						Canvas canvas = mUIStack [mUIStack.Count - 1].GetComponent<Canvas> ();
						if (canvas != null) {
							sortOrder = canvas.sortingOrder;
						}
					}

					obj.SetActive (true);
					Canvas objCanvas = obj.GetComponent<Canvas> ();
					if (objCanvas != null) {
						objCanvas.sortingOrder =  sortOrder + 1;
					}

					mUIStack.Add (obj);
				} else {
					Debug.LogError ("UIRoot not found !!!!");
				}
			}
		} else {
			Debug.LogError (strPath + " not found !!!!");
		}
				
		return obj;
	}

	public static GameObject LoadPrefab(string strPath)
	{
		return Resources.Load (strPath) as GameObject;
	}
}
