/*
 * Software mouse cursor: a sprite that follows the pointer and picks an animation by state name.
 * Awake registers the latest instance as Instance. Start finds the sprite and animation and,
 * except on mobile, downloads the cursor atlas. Only after that download does the sprite get its
 * atlas and the Normal state.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

[RequireComponent(typeof(UISpriteAnimation))]
[RequireComponent(typeof(UISprite))]
public class UICursor : MonoBehaviour
{
    //单件
    private static UICursor mInstance = null;
    public static UICursor Instance { get { return mInstance; } }

    private List<string> mCursorStack = null;
    private UIAtlas cursorAtlas = null;
    public UISprite cursor = null;
    public UISpriteAnimation cursorAnimation = null;
    public Vector2 offset = Vector2.zero;

    //单件
    void Awake()
    {
        mInstance = this;
        mCursorStack = new List<string>();
    }

    void Start()
    {
        if (cursorAtlas == null&&!GameClient.Instance.isMob)
        {
            DownLoadConfig.LoadDelayedRes(new sDownloadInfo()
            {
                path = UnityNetWork.Instance.ResIPAddress + "atlas/CursorAtlas.unity3D",
                name = "CursorAtlas",
                type = eDownloadResType.T_GameObject,
                callback = onDownloaded
            });
        }
        
        cursor = GetComponentInChildren<UISprite>();
        cursorAnimation = GetComponentInChildren<UISpriteAnimation>();
    }

    public void onDownloaded(string name, UnityEngine.Object obj, eDownloadResType downloadType, byte byDownloadState)
    {
        cursorAtlas=(obj as GameObject).GetComponent<UIAtlas>();
        // Nothing is applied if Start hasn't found the cursor sprite; the web player's system
        // cursor is hidden only once the replacement can be drawn.
        if (cursor != null)
        {
            //设置隐藏鼠标
            if (Application.isWebPlayer) UnityEngine.Screen.showCursor = false;
            cursor.atlas = cursorAtlas;
            ShowCursor("Normal");
        }
    }

    void Update()
    {
        Vector3 pos = Input.mousePosition;

        // Mouse coordinates start at the bottom-left, local UI coordinates at screen center. With
        // a 1024x768 screen, zero offset and the mouse at (612, 384), the local position becomes
        // (100, 0).
        pos.x -= Global.screenWidth / 2f + offset.x;
        pos.y -= Global.screenHeight / 2f + offset.y;
        pos.z = -1001;

        //NGUITools用于插值偏移量
        gameObject.transform.localPosition = NGUIMath.ApplyHalfPixelOffset(pos, gameObject.transform.localScale);
    }

    /// <summary>
    /// Empties the stack and returns to the Normal cursor.
    /// </summary>
    public void Clear()
    {
        mCursorStack.Clear();
        ShowCursor("Normal");
    }


    /// <summary>
    /// Both the sprite and the animation must have been found. State names map to sprite name
    /// prefixes, and Normal or any unknown state falls back to arrow. MakePixelPerfect resizes the
    /// sprite to its new frame.
    /// </summary>
    public void ShowCursor(string state)
    {
        if (cursor != null && cursorAnimation != null)
        {
            string aniname="arrow";
            switch (state)
            {
                case "Normal"://一般状态
                    break;
                case "Npc"://选中NPC时状态
                    aniname = "hand";
                    break;
                case "Enemy"://选中敌人时状态
                    aniname = "watch";
                    break;
                case "Dungeon"://选中副本入口
                    aniname = "left_ptr_watch";
                    break;
                case "Menu"://选中菜单可拖动点
                    aniname = "v_double_arrow";
                    break;
                case "Rotate":// 摄像机旋转
                    aniname = "h_double_arrow";
                    break;
                case "Hammer":
                    aniname = "hammer_normal";
                    break;
                case "HammerDown":
                    aniname = "hammer_down";
                    break;
            }
            cursor.spriteName = aniname;
            cursorAnimation.namePrefix = aniname;
            cursor.MakePixelPerfect();
            
        }
    }
}
