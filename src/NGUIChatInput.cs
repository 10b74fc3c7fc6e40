/*
 * Draws the chat input as an IMGUI text field over the NGUI panel, sends the text when Enter is
 * pressed and turns scene rotation off while the field has focus. Start sets up the shared
 * ChatMessage layout with a rect and text colour that depend on whether the game is in 3D mode.
 */
using ObneTra;
using UnityEngine;

public class NGUIChatInput : MonoBehaviour
{
    public float fPosX = 59;	// 数值 for PC
    public float fPosY = 698;	// 数值 for Pad
    public string szPlayerName;
    private GUIStyle inputStyle;


    // Use this for initialization
    void Start()
    {
		inputStyle = new GUIStyle();

		if (GameClient.Instance.isGame3D)
		{
			ChatMessage.Instance.Init(gameObject, new Rect(-145.0f, 115.0f, 270, 260));
			inputStyle.normal.textColor = Color.white;
		}
		else
		{
			ChatMessage.Instance.Init(gameObject, new Rect(-165.0f, 65.0f, 270, 120));
			inputStyle.normal.textColor = Color.green;
			// In 2D mode the field moves up to y 633.
			fPosY = 645 - 12;
		}
    }

    void OnGUI()
    {
        // Nothing is drawn while the UI camera clears to a solid colour, which ChangeSceneMgr sets
        // during scene loading.
        if (UIManager.Instance.UICamera.clearFlags != CameraClearFlags.SolidColor)
        {
            if (Event.current.type == EventType.KeyDown)
            {
                // Enter with empty text is ignored; HitEnter trims, sends and clears the shared
                // text.
                if (Event.current.character.ToString() == "\n" && ChatMessage.Instance.m_szInputText.Length > 0)
                    ChatMessage.Instance.HitEnter();
            }

            // The name lets GetNameOfFocusedControl below tell when this field has focus.
            GUI.SetNextControlName("chat");

            ChatMessage.Instance.m_szInputText = GUI.TextField(new Rect(fPosX, fPosY, 263, 18), ChatMessage.Instance.m_szInputText, inputStyle);

            if (GUI.GetNameOfFocusedControl() == "chat")
            {
                UIManager.Instance.m_bSceneWhirl = false;
            }
            else
            {
                UIManager.Instance.m_bSceneWhirl = true;
            }
        }
    }
}
