using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 下载进度。
/// </summary>
public class DownLoadProgress
{
	public int iFileIndex;
	public int iTotalFileCount;
}

/// <summary>
/// 下载管理：先取 LvInfo，再逐个取关卡文件，按类型和名字保存为 TextAsset。
/// </summary>
public class AssetBundleManager
{
	#region Public Menber
	public delegate void OnInitFinish(bool bOK, string strErrMsg);
	public delegate void OnProgress(DownLoadProgress downLoadProgress);
	#endregion

	#region Private Menber
	private static Dictionary<string, Object> mAssetDic = new Dictionary<string, Object>();
	#endregion

	#region Public Function
	/// <summary>
	/// 在 CoroutinerInstance 上开始下载；下载失败或出现异常时 finish 收到 false 和错误信息。
	/// </summary>
	public static void InitlizeAssetBundle(string strPreUrl, string strRealUrl, OnInitFinish finish, OnProgress progress)
	{
		CoroutinerInstance worker = new GameObject("AssetBundleManager").AddComponent<CoroutinerInstance>();
		worker.ProcessWork(CoroutineWrapper<bool>.wrapperCoroutine(DownloadAll(strPreUrl, strRealUrl, progress), (CoroutineWrapper<bool>.CoroutineResult ret) =>
		{
			Object.Destroy(worker.gameObject);
			if (finish != null)
			{
				finish(ret.strErrMsg == null, ret.strErrMsg);
			}
		}));
	}

	public static Object GetAssetObject(enResType type, string strName)
	{
		Object obj = null;
		mAssetDic.TryGetValue(type + "/" + strName, out obj);
		return obj;
	}
	#endregion

	#region Private Function
	private static IEnumerator DownloadAll(string strPreUrl, string strRealUrl, OnProgress progress)
	{
		WWW www = new WWW(strPreUrl + "/LvInfo");
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			yield return new CoroutineWrapper<bool>.CoroutineResult { strErrMsg = www.error };
		}
		Keep("LvInfo", www.text);

		int iCount = JsonUtility.FromJson<LvJosn>(www.text).lv_cnt;
		for (int i = 0; i < iCount; i++)
		{
			www = new WWW(strRealUrl + "/" + i);
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				yield return new CoroutineWrapper<bool>.CoroutineResult { strErrMsg = www.error };
			}
			Keep(i.ToString(), www.text);

			if (progress != null)
			{
				progress(new DownLoadProgress { iFileIndex = i + 1, iTotalFileCount = iCount });
			}
		}
	}

	private static void Keep(string strName, string strText)
	{
		TextAsset asset = new TextAsset(strText);
		asset.name = strName;
		mAssetDic[enResType.enResType_Bytes + "/" + strName] = asset;
	}
	#endregion
}
