/*
 * Handles a clickable menu entry: hover swaps the cursor, press clears UIManager's m_bSceneWhirl,
 * and release sets it again and hands the number in the object's name to a pending NpcMenuInfo
 * callback, or to clickMenu if none is set.
 */
using UnityEngine;
using ObneTra;

public class UIClickTaskLabel : MonoBehaviour {

    public Texture m_MouseTexture;
    public UISprite m_LinkedSprite;

    void OnHover(bool isHover)
    {
        if (isHover)
            UICursor.Instance.ShowCursor("Menu");
        else
            UICursor.Instance.ShowCursor("Normal");
    }
    public void OnPress(bool isDown)
    {
        if (isDown)
        {
            UIManager.Instance.m_bSceneWhirl = false;
        }
        else
        {
            UIManager.Instance.m_bSceneWhirl = true;
            // A name of "task3" gives 3, and clickMenu would get 2.
            int nIndex = int.Parse(name.Replace("task", string.Empty));
            //选择菜单时 选择菜单 不进入下一步
            if (NpcMenuInfo.m_Callback != null)
            {
                NpcMenuInfo.m_Callback(nIndex);
                NpcMenuInfo.m_Callback = null;
                UIManager.Instance.CloseUi("NpcMenuUI");
            }
            else
                GameClient.Instance.clickMenu(nIndex - 1);  
        }
	}
}
