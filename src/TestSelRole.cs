/*
 * Debug IMGUI panel with a one-shot create-role button using a fixed name, plus a button that
 * sends a raw packet.
 */
using UnityEngine;

using System;
using System.Text;
using ObneTra;

public class TestSelRole : MonoBehaviour
{

    bool bIsOK = false;
	void Start () 
	{

	}
	
	void Update () 
	{

	}

    
    void OnGUI()
    {
        if (bIsOK == false)
        {
            if (GUI.Button(new Rect(10, 10, 150, 100), "OK"))
            {
                GameClient.Instance.StartCreateRole("12345661", RoleJob.RJ_Assault, 0);
                bIsOK = true;
            }
        }

        if ( GUI.Button(new Rect(200, 10, 150, 100), "ping"))
        {
            // Sends the two bytes of a short zero straight through the connection; nothing is sent
            // when no connection exists.
            byte[] bydata = BitConverter.GetBytes((short)0);
            UnityNetWork.Instance.SendData(bydata);
        }

        if ( GUI.Button(new Rect(200, 200, 150, 100), "UI"))
        {
        }

    }
}
