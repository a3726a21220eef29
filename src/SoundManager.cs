/*
 * Builds a lookup from enSound to sound table entries loaded through GameRes, then plays the
 * matching clip from Resources with NGUITools. Playback happens only while the "_SOUND_"
 * preference is above zero. Initlize must run before PlaySoud, because until then the dictionary
 * is empty and every lookup gives null. Background music is muted separately, on this object's
 * AudioSource.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SoundManager : LMMonoSignleton<SoundManager>
{
	private string mPath = "Export/";
	private Dictionary<enSound,LMGame.SoundItem> mSoundItemDic = new Dictionary<enSound, LMGame.SoundItem>();

	/// <summary>
	/// 初始化
	/// </summary>
	public void Initlize()
	{
		LMMonoSignleton<GameRes>.GetInstance().LoadData<LMGame.Sound, LMGame.SoundItem>(mPath + "Sound", false);
		List<LMGame.SoundItem> list = LMMonoSignleton<GameRes>.GetInstance().GetData<LMGame.SoundItem>();
		if (list != null)
		for (int i = 0; i < list.Count; i++)
		{
			// Each entry's mID is cast to enSound. If two entries share an ID, the later one
			// replaces the earlier.
			mSoundItemDic [(enSound)(list [i].mID)] = list [i];
		}
	}

	public LMGame.SoundItem GetSoundItem(enSound iID)
	{
		LMGame.SoundItem soundItem = null;
		// An unknown ID leaves soundItem null, so callers get null instead of an exception.
		if (mSoundItemDic.ContainsKey (iID))
		{
			mSoundItemDic.TryGetValue (iID, out soundItem);
		}
		return soundItem;
	}
	/// <summary>
	/// 播放音效
	/// </summary>
	/// <param name="soundID">音效ID.</param>
	public	void PlaySoud(enSound soundID)
	{
		// The default of 1 means sound is on when the preference has never been saved.
		int isOpenSounds = PlayerPrefs.GetInt("_SOUND_", 1);
		if(isOpenSounds > 0)
		{
			AudioClip clip 	= GetAudioClip (soundID);
			if (clip != null) 
			{
				NGUITools.PlaySound(clip);
			}
		}
	}

	/// <summary>
	/// 取得音效.
	/// </summary>
	/// <returns>The audio clip.</returns>
	/// <param name="soundID">Sound ID.</param>
	AudioClip	GetAudioClip(enSound soundID)
	{
		AudioClip clip = null;
		LMGame.SoundItem soundItem = GetSoundItem (soundID);
		if (soundItem != null) 
		{
			// The clip is loaded by path on every call. A missing resource or a non-AudioClip
			// object yields null and nothing plays.
			UnityEngine.Object obj = Resources.Load ("Sound/" + soundItem.mValue);
			if (obj != null) 
			{
				clip = obj as AudioClip;
			}
		}

		return clip;
	}

	
	/// <summary>
	/// 控制背景音乐静音
	/// </summary>
	/// <param name="bMute">If set to <c>true</c> b mute.</param>
	public void MuteBackground(bool bMute)
	{
		// If no AudioSource exists, one is added, so the mute setting still sticks to a new
		// component.
		AudioSource bkgSource = GetComponent<AudioSource> ();
		if (bkgSource == null)
		{
			bkgSource = gameObject.AddComponent<AudioSource> ();
		}
		bkgSource.mute = bMute;
	}
	
	
}
