/*
 * Test login panel that stores the typed text as InitGame's identify code, sets the web-test flag
 * and reloads lh_InitScene.
 */
using UnityEngine;

public class WebTestPanel : MonoBehaviour
{
    public static bool g_bWebTest = true;

    public UIInput name;
    void Start()
    {
        
    }
    void Update()
    {
    }

    void OnLogin()
    {
        print("Web Test Login:" + name.text);
        InitGame.g_IdentifyCode = name.text;
        g_bWebTest = true;
        Application.LoadLevel("lh_InitScene");
    }
}
