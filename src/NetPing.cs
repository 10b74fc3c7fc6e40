/*
 * Pings the backup server-list address from a coroutine so waiting never blocks a frame, then
 * marks the ping state over and destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetPing : MonoBehaviour {

    /// <summary>
    /// ping函数是个耗时的过程，如果一直等到all.ping为true的话，是要发生锁卡现象的
    /// </summary>
    /// <returns></returns>
    /// <remarks>用携程完成防卡死</remarks>
    IEnumerator Start()
    {
        float timeTaken = 0, maxTime = 2.0f;
        Ping pPing = null;
        do
        {
            // Replaces the ping after two seconds without completion; the first pass creates it.
            if (timeTaken > maxTime || pPing == null)
            {
                pPing = new Ping(ObneTra.UnityNetWork.Instance.ServerListBackupIP);
                timeTaken = 0;
            }
                 
            timeTaken += Time.deltaTime;
            yield return null;
        }while(!pPing.isDone);
        ObneTra.UnityNetWork.Instance.m_curNetPing = ObneTra.NetPingState.over;
        Destroy(gameObject);
    }


}
