/*
 * Tears down the running game and restarts from the first scene in timed steps tracked by m_step.
 * About one second after start, once DownloadManager reports unloading finished, the managers are
 * disposed and m_step becomes 1. Three seconds later every root object is destroyed and scene 0 is
 * loaded. m_step 2 then stops further work.
 */
using UnityEngine;
using ObneTra;

public class ReConnect : MonoBehaviour
{
    private float mStartTime = 0.0f;
	private byte m_step = 0;

	// Use this for initialization
	void Start()
	{
		mStartTime = Time.time;
	}

	//////////////////////////////////////////////////////////////////////////
	//
	//	释放所有manager里的数据
	//////////////////////////////////////////////////////////////////////////
	void DisposeAll()
	{
		// The step check makes disposal run only once.
		if (m_step != 0)
		{
			return;
		}
		UIManager.Instance.UDispose();
		DownloadManager.Instance.UDispose();
		NpcMarkManager.Instance.UDispose();
		LoadData.Instance.UDispose();
		UIArenaManager.Instance.UDispose();
		GameClient.Instance.mActorManager.UDispose();
		MusicManager.Instance.Release();
		GameClient.Instance.UDispose();
		

		m_step = 1;

		Global.NotHideLoadingUI = true;

		// Restarting the timer makes the three-second wait in FixedUpdate count from disposal, not
		// from Start.
		mStartTime = Time.time;
	}

	void FixedUpdate()
	{
		if (Time.time - mStartTime > 1.0f && m_step == 0)
		{
			if (DownloadManager.Instance.IsUnLoadOver())
			{
				DisposeAll();
			}
		}
		else if (Time.time - mStartTime > 3.0f && m_step == 1)
		{
			
			// 强制删除所有根节点的GameObject
			Transform[] objs = FindObjectsOfType(typeof(Transform)) as Transform[];
			foreach (Transform item in objs)
			{
				// Destroying a root removes its whole hierarchy, so child transforms need no
				// separate handling.
				if (item != null && item.parent == null)
				{
					Destroy(item.gameObject);
				}
			}

			
			Application.LoadLevel(0);
			m_step = 2;
		}

	}
}
