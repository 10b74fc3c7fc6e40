/*
 * A lazily created singleton downloads the background and battle music assets, creates them under
 * one "Music" object and plays at most one of the two tracks. GetMusicRes builds the download list
 * for a music type and sets the battle flag. The download system then calls OnMusicDownloaded for
 * each asset, which creates it and starts or stops its AudioSource. The global music switch,
 * loaded from ConfigManager, overrides everything: when it is off, every source is stopped.
 * ChangeToBattleMusic and ChangeMusicSwitch apply the same play or stop rule again to whichever
 * tracks already exist.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class MusicInfo
{
	public string mMusicUrl;
	public string mBattleMusicUrl;
}

public class MusicManager
{
	private  Dictionary<string, MusicInfo>	mMusicInfo;
	private	 GameObject						mMusicObj;
	private  GameObject						mBattleMusicObj;

	private bool							mChangeToBattleMusic;
	
	private bool							mMusicSwitch;

	private  GameObject						m_MusicFather;

	private static MusicManager				mInstance;
	
	private  MusicManager()
	{	
		m_MusicFather = new GameObject();
		m_MusicFather.name = "Music";
		
		// init mMusicInfo
		mMusicInfo = new Dictionary<string, MusicInfo>();

		MusicInfo	info1 = new MusicInfo();
		info1.mMusicUrl = "music/00008.unity3D";
		info1.mBattleMusicUrl = string.Empty;
		mMusicInfo["Map_1"] = info1;

		MusicInfo	info2 = new MusicInfo();
		info2.mMusicUrl = "music/00013.unity3D";
		info2.mBattleMusicUrl = "music/00011.unity3D";
		// All twenty keys, Dungeon_0 to Dungeon_19, share one MusicInfo instance, so changing one
		// entry changes them all.
		for (int i = 0; i < 20; i++)
		{
			mMusicInfo["Dungeon_" + i] = info2;
		}

		mMusicObj = null;
		mBattleMusicObj = null;
		
		mChangeToBattleMusic = false;
		
		// The starting on/off state comes from saved config, so the first access to Instance also
		// touches ConfigManager.
		mMusicSwitch = ConfigManager.Instance.OpenMusic;
	}
	
	public static MusicManager Instance
	{
		get
		{
			if ( mInstance == null )
			{
				mInstance = new MusicManager();
			}
			return mInstance;
		}
	}
	
	/// <summary>
	/// Drops the singleton, so the next Instance access builds a new manager, which creates another
	/// Music GameObject and reads the config again.
	/// </summary>
	public	void			Release()
	{
		m_MusicFather = null;
		mInstance = null;
	}

	public	bool			IsMusicOn		{ get { return mMusicSwitch; } }

	/// <summary>
	/// Applies the play rule to a newly created track. With music on, the battle track plays only
	/// when the battle flag is set, and the background track plays only when it is clear; looping
	/// is turned on. With music off, the source is stopped. Example: with the flag true, the battle
	/// source gets Play and the background source gets Stop.
	/// </summary>
	private	void			InitAudioSource(GameObject obj, bool isBattleMusic)
	{
		AudioSource	audio = obj.audio;
		if (audio != null)
		{
			if (mMusicSwitch)
			{
				if (isBattleMusic)
				{
					if (!mChangeToBattleMusic)
					{
						audio.Stop();
					}
					else
					{
						audio.Play();
					}
				}
				else
				{
					if (mChangeToBattleMusic)
					{
						audio.Stop();
					}
					else
					{
						audio.Play();
					}
				}
				audio.loop = true;
			}
			else
			{
				audio.Stop();
			}
		}
	}
	
	/// <summary>
	/// Uses the same rule as InitAudioSource but accepts a null object, which is the case for a
	/// track that has not been downloaded yet.
	/// </summary>
	private void			MuteAudioSource(GameObject obj, bool isBattleMusic)
	{
		if (obj != null)
		{
			AudioSource	audio = obj.audio;
			if (audio != null)
			{
				if (mMusicSwitch)
				{
					if (isBattleMusic)
					{
						if (!mChangeToBattleMusic)
						{
							audio.Stop();
						}
						else
						{
							audio.Play();
						}
					}
					else
					{
						if (mChangeToBattleMusic)
						{
							audio.Stop();
						}
						else
						{
							audio.Play();
						}
					}
					audio.loop = true;
				}
				else
				{
					audio.Stop();
				}
			}
		}
	}
	
	private void		StopAudioSource(GameObject obj)
	{
		if (obj != null)
		{
			AudioSource	audio = obj.audio;
			if (audio != null)
			{
				audio.Stop();
			}
		}
	}
	
	/// <summary>
	/// Builds the download requests for a music type, and each request points back to
	/// OnMusicDownloaded. It also sets the battle flag: City and Dungeon clear it, and Battle sets
	/// it. Any other type returns an empty list and leaves the flag unchanged. The flag is set
	/// here, before any download finishes, so InitAudioSource chooses the right track when the
	/// asset arrives.
	/// </summary>
	public 	List<ObneTra.sDownloadInfo>	GetMusicRes(ObneTra.MusicType	eType)
	{
		List<ObneTra.sDownloadInfo>		mDownloadInfoList = new List<ObneTra.sDownloadInfo>();
		
		switch (eType)
		{
		case ObneTra.MusicType.MusicType_City:
			{
				ObneTra.sDownloadInfo   mobjGameInfo1 = new ObneTra.sDownloadInfo();
				// The full URL is the resource server base from UnityNetWork plus the relative
				// asset path; OnMusicDownloaded matches on the name field.
				mobjGameInfo1.path = ObneTra.UnityNetWork.Instance.ResIPAddress + "music/00008.unity3D";
				mobjGameInfo1.name = "00008";
				mobjGameInfo1.type = ObneTra.eDownloadResType.T_GameObject;
				mobjGameInfo1.callback = new ObneTra.ProcessBarCallBack(OnMusicDownloaded);
				mDownloadInfoList.Add(mobjGameInfo1);
				
				mChangeToBattleMusic = false;
				break;
			}
			
		case ObneTra.MusicType.MusicType_Dungeon:
			{
				ObneTra.sDownloadInfo   mobjGameInfo1 = new ObneTra.sDownloadInfo();
				mobjGameInfo1.path = ObneTra.UnityNetWork.Instance.ResIPAddress + "music/00013.unity3D";
				mobjGameInfo1.name = "00013";
				mobjGameInfo1.type = ObneTra.eDownloadResType.T_GameObject;
				mobjGameInfo1.callback = new ObneTra.ProcessBarCallBack(OnMusicDownloaded);
				mDownloadInfoList.Add(mobjGameInfo1);
				
				ObneTra.sDownloadInfo   mobjGameInfo2 = new ObneTra.sDownloadInfo();
				mobjGameInfo2.path = ObneTra.UnityNetWork.Instance.ResIPAddress + "music/00011.unity3D";
				mobjGameInfo2.name = "00011";
				mobjGameInfo2.type = ObneTra.eDownloadResType.T_GameObject;
				mobjGameInfo2.callback = new ObneTra.ProcessBarCallBack(OnMusicDownloaded);
				mDownloadInfoList.Add(mobjGameInfo2);
				
				mChangeToBattleMusic = false;
				break;
			}
			
		// Only the battle track is requested, and the flag is set so that the track starts playing
		// when it arrives.
		case ObneTra.MusicType.MusicType_Battle:
			{
				ObneTra.sDownloadInfo   mobjGameInfo2 = new ObneTra.sDownloadInfo();
				mobjGameInfo2.path = ObneTra.UnityNetWork.Instance.ResIPAddress + "music/00011.unity3D";
				mobjGameInfo2.name = "00011";
				mobjGameInfo2.type = ObneTra.eDownloadResType.T_GameObject;
				mobjGameInfo2.callback = new ObneTra.ProcessBarCallBack(OnMusicDownloaded);
				mDownloadInfoList.Add(mobjGameInfo2);
				
				mChangeToBattleMusic = true;
				break;
			}
		}
		
		return mDownloadInfoList;
	}

	/// <summary>
	/// Turning music off stops both sources whatever the battle flag says; the new state is saved
	/// to config either way.
	/// </summary>
	public	void			ChangeMusicSwitch()
	{
		// Turning music back on plays the track chosen by the battle flag.
		mMusicSwitch = !mMusicSwitch;
		
		if (mMusicSwitch)
		{
			MuteAudioSource(mMusicObj, false);
			MuteAudioSource(mBattleMusicObj, true);
		}
		else
		{
			StopAudioSource(mMusicObj);
			StopAudioSource(mBattleMusicObj);
		}
		
		ConfigManager.Instance.OpenMusic = mMusicSwitch;
		ConfigManager.Instance.SaveConfig();
	}
	
	/// <summary>
	/// Switches tracks without downloading anything. It sets the flag and then applies the play
	/// rule again to both slots. Slots that are still empty are skipped, and those tracks pick up
	/// the flag when they arrive.
	/// </summary>
	public  void			ChangeToBattleMusic(bool	change)
	{
		mChangeToBattleMusic = change;

		MuteAudioSource(mMusicObj, false);
		MuteAudioSource(mBattleMusicObj, true);
	}
	
	/// <summary>
	/// Only the name decides which slot the new instance fills, and any other name is ignored.
	/// Instances are parented under the Music object so that they stay grouped.
	/// </summary>
	public void OnMusicDownloaded(string name, UnityEngine.Object obj, ObneTra.eDownloadResType downloadType, byte byDownloadState)
	{
		if (name == "00008" || name == "00013")	// scene bg music
		{
			mMusicObj = GameObject.Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
			InitAudioSource(mMusicObj, false);
			mMusicObj.transform.parent = m_MusicFather.gameObject.transform;
		}
		else if (name == "00011")			// battle music
		{
			mBattleMusicObj = GameObject.Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
			InitAudioSource(mBattleMusicObj, true);
			mBattleMusicObj.transform.parent = m_MusicFather.gameObject.transform;
		}
	}
}
