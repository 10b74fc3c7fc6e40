/*
 * Shows an IMGUI text field for a new role name at fPosX, fPosY. Pressing Enter, or a call to
 * OnCreateRole, sends the name to GameClient to create a role. The UI camera stays disabled from
 * Start until OnCreateResult reports success, and that method also writes the outcome to the
 * ReturnMsg label.
 */
using UnityEngine;
using ObneTra;

public class SelRole : MonoBehaviour
{
	private string szInputField = System.String.Empty;
    Rect chatInputWin;
    
    public string szPlayerName;
    public float fPosX = 0f;
    public float fPosY = 0f;

    private UILabel m_ReturnMsgLabel;

	void Start()
	{
        GameObject go =  GameObject.Find("ReturnMsg");
        m_ReturnMsgLabel = go.GetComponent<UILabel>();

        UIManager.Instance.UICamera.enabled = false;
	}
	
	void OnGUI ()
	{
		if(Event.current.type == EventType.KeyDown)
		{
			// Enter is detected from the KeyDown character, and empty input is ignored at this
			// point.
			if (Event.current.character.ToString() == "\n" && szInputField.Length >0)
			{
				HitEnter(szInputField);
			}
		}
        szInputField = GUI.TextField(new Rect(fPosX, fPosY, 140, 25), szInputField);
	}

    void OnCreateRole()
    {
        HitEnter(szInputField);
    }

    public void OnCreateResult(bool bCreateOK)
    {
        if (bCreateOK)
        {
            m_ReturnMsgLabel.text = "ReturnMsg: Create OK";
            UIManager.Instance.UICamera.enabled = true;
        }
        else
        {
            m_ReturnMsgLabel.text = "ReturnMsg: Create False";
        }
    }

    void HitEnter(string text)
    {
        if (text == string.Empty)
        {
            ObneTra.Global.DebugLog("your name is Null, please input!");
            return;
        }

        ObneTra.Global.DebugLog("InPut Name:" + text);

		// Leading and trailing CR and LF are trimmed before the request; the job is fixed to
		// RJ_Assault.
		char[] cTrimchar = new char[]{'\r', '\n'};
        text = text.Trim(cTrimchar);
        GameClient.Instance.StartCreateRole(text, RoleJob.RJ_Assault, 0);
        
        // The field is cleared after each request.
        szInputField = string.Empty;
    }

}
