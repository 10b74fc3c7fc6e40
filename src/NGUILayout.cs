//------------------------------------------------------------
/// @file NGUILayout.cs
/// @brief NGUI版本UI布局构建
//------------------------------------------------------------
using UnityEngine;
using System.Collections.Generic;

//------------------------------------------------------------
public class NGUILayout
{ 
    public bool isChatUI = false;

    /// <summary>
    /// Upper bound on stored groups. BeginHorizontal evicts only when the count exceeds this value,
    /// before the new group is added, so the list holds m_nMaxSize + 1 groups once EndHorizontal
    /// appends.
    /// </summary>
    private int m_nMaxSize = 100;

    private UIFontSet mFont;
    private Rect m_RectSrc;
    /// <summary>
    /// Left edge that every wrapped line returns to; set once from the rectangle's x.
    /// </summary>
    private float m_fCurrentPosX;
    /// <summary>
    /// Pen position for the next label in the current group; Label and Link advance X and step Y
    /// down by the line height when a line wraps.
    /// </summary>
    private float m_fCurGroupPosX;
    private float m_fCurGroupPosY;
    /// <summary>
    /// Height passed to BeginHorizontal; EndHorizontal and scrolling move content by multiples of
    /// it.
    /// </summary>
    private float m_fCurGroupHeight;  
    private float m_fCurLineHeight; 
    /// <summary>
    /// True only between BeginHorizontal and EndHorizontal; Label and Link refuse to draw
    /// otherwise.
    /// </summary>
    private bool m_bCanDraw;
    /// <summary>
    /// Down mode stacks groups downward from the rectangle's top and leaves them in place;
    /// otherwise every new group starts at one fixed Y and EndHorizontal pushes all groups upward.
    /// </summary>
    private bool m_bDown;
    /// <summary>
    /// Only read in down mode: once the pen reaches the rectangle's bottom it is held there and all
    /// content is shifted up instead.
    /// </summary>
    private bool m_bAutoScroll;
    /// <summary>
    /// Set by HideText; labels created while it is true are also placed at z -999999.
    /// </summary>
    private bool m_bHide; 
    /// <summary>
    /// z of the most recent Label or Link call; ShowText restores every object to this single
    /// value.
    /// </summary>
    private float m_fShowPosz;
    private GameObject m_Panel;
    /// <summary>
    /// Next group id, post-incremented by GetGroupId and not reset by ClearLayout.
    /// </summary>
    private uint m_nGroupCreater;
    /// <summary>
    /// When true, BeginHorizontal skips evicting the oldest group.
    /// </summary>
    private bool m_bDisabelMaxSize;
    public List<GameObject> objList;

    /// <summary>
    /// Finished groups in creation order; index 0 is the oldest, which eviction and the upward
    /// scroll check rely on.
    /// </summary>
    private List<LayoutObject> m_ObjList = new List<LayoutObject>();
    /// <summary>
    /// Group under construction, filled by AddObj and appended to m_ObjList by EndHorizontal.
    /// </summary>
    private LayoutObject textObj;   
    /// <summary>
    /// One horizontal group: its id, every GameObject created for it (labels, underlines and link
    /// objects), and how many text lines it spans.
    /// </summary>
    public struct LayoutObject
    {
        public uint nGroupId;
        public List<GameObject> objList;       
        /// <summary>
        /// Set by EndHorizontal from the vertical drop between the group's first and last object.
        /// </summary>
        public int nLine;
    }
    //------------------------------------------------------------
    /**
    * @version     1.0
    * @return      VOID
    * @brief       NGUILayout构造函数
    */
    //------------------------------------------------------------
    public NGUILayout(GameObject panel,Rect winRect)
    {
        // The pen starts at the rectangle's top-left; winRect is used in the panel's local
        // coordinates with y as the top edge and y - height as the bottom, as BeScreenLabel shows.
        m_Panel = panel;
        m_RectSrc = winRect;
        m_fCurrentPosX = m_RectSrc.x;
        m_fCurGroupPosY = m_RectSrc.y;
        // mFont is always null at this point in a new instance, so the font always comes from the
        // UI manager.
        if(mFont == null)
        {
            mFont = ObneTra.UIManager.Instance.MyFont;            
        }
        objList = new List<GameObject>();
    }
    /// <summary>
    /// Base unit of all width math: a full-width character is mFontSize wide, an ASCII character
    /// half of it, and created labels are scaled by it.
    /// </summary>
    private static int mFontSize = 28;

    //------------------------------------------------------------
    // 滚动条更新类
    //------------------------------------------------------------
    public void SetDownToward()
    {
        // Must be set before groups are added, since BeginHorizontal and EndHorizontal read it for
        // every group.
        m_bDown = true;
    }
    public void SetAutoScroll()
    {
        m_bAutoScroll = true;
    }

    public void SetMaxSize(int num)
    {
        m_nMaxSize = num;
    }
    public void DisabelMaxSize(bool isDisable)
    {
        m_bDisabelMaxSize = isDisable;
    }
    //------------------------------------------------------------
    /**
    * @version     1.0
    * @return      VOID
    * @brief       清除所有布局,并删除所有布局占用的gameobject
    */
    //------------------------------------------------------------
    public void ClearLayout()
    {
        // Every object of every group is destroyed before the list is dropped; the group id
        // counter and hide state are kept.
        for (int i = 0; i < m_ObjList.Count; i++)
        {
            for (int c = 0; c < m_ObjList[i].objList.Count; c++)
            {
                Object.Destroy(m_ObjList[i].objList[c]);                
            }
        }
        // Only down mode moves the pen back to the top; in the other mode BeginHorizontal resets Y
        // for each group anyway.
        if (m_bDown)
        {
            m_fCurGroupPosY = m_RectSrc.y;
        }
        m_ObjList = new List<LayoutObject>();
    }

    //------------------------------------------------------------
/**
* @brief 设置坐标点的行高
*/
//------------------------------------------------------------
    public void SetLineHeight(float fHeight)
    {
        // BeginHorizontal sets the line height to the group height, so call this after it to use a
        // different line height.
        m_fCurLineHeight = fHeight;
    }
    //------------------------------------------------------------
/**
* @version     1.0
* @param: fHeight:为组的行高
* @return      VOID
* @brief       开始一个水平布局，可以放置多个元素，直到EndHorizontal结束
*/
//------------------------------------------------------------
    public void BeginHorizontal(float fHeight)
    {
        // From here until EndHorizontal, Label and Link may add objects.
        m_bCanDraw = true;

        m_fCurGroupPosX = m_fCurrentPosX;
        // Non-down mode begins every group at the negated rectangle y; EndHorizontal then lifts
        // everything to make room.
        if(!m_bDown)
            m_fCurGroupPosY = 0 - m_RectSrc.y;
        m_fCurGroupHeight = fHeight;
        m_fCurLineHeight = fHeight;
        textObj = new LayoutObject();
        textObj.objList = new List<GameObject>();
        
        textObj.nGroupId = GetGroupId();        
        // Runs before the new group is added and removes at most one group per call; the oldest
        // group's objects are destroyed, not only unlisted.
        if (!m_bDisabelMaxSize)
        {
            if (m_ObjList.Count > m_nMaxSize)
            {
                LayoutObject temp = m_ObjList[0];
                foreach (GameObject obj in temp.objList)
                {
                    Object.Destroy(obj);
                }
                m_ObjList.RemoveAt(0);
            }
        }
    }
    //------------------------------------------------------------
    /**
    * @return      VOID
    * @brief       隐藏文字
    */
    //------------------------------------------------------------
    public void HideText()
    {
        // Objects are hidden by moving them far along z rather than disabling them, so their x and
        // y stay valid for layout and scrolling.
        m_bHide = true;
        foreach (LayoutObject obj in m_ObjList)
        {
            foreach (GameObject temp in obj.objList)
            {
                temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, temp.transform.localPosition.y, -999999);
            }
        }
    }
    //------------------------------------------------------------
    /**
    * @return      VOID
    * @brief       显示文字
    */
    //------------------------------------------------------------
    public void ShowText()
    {
        // Every object gets m_fShowPosz, the z of the latest Label or Link call, not the z it had
        // before hiding.
        m_bHide = false;
        foreach (LayoutObject obj in m_ObjList)
        {
            foreach (GameObject temp in obj.objList)
            {
                temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, temp.transform.localPosition.y, m_fShowPosz);
            }
        }
    }
    //------------------------------------------------------------
    /**
    * @version     1.0
    * @return      VOID
    * @brief       结束水平布局
    */
    //------------------------------------------------------------
    public void EndHorizontal()
    {
        // Requires at least one Label or Link since BeginHorizontal, because the first and last
        // objects are indexed below.
        m_bCanDraw = false;

        int nListNum = textObj.objList.Count;
        // With line height 28, first y 0 and last y -56: (56 + 0.1) / 28 + 1 = 3.003, truncated to
        // 3. The 0.1 keeps a result just under an exact multiple from losing a line.
        textObj.nLine = (int)((textObj.objList[0].transform.localPosition.y - textObj.objList[nListNum - 1].transform.localPosition.y + 0.1f) / m_fCurLineHeight + 1f);
        m_ObjList.Add(textObj);

        // Each finished group notifies an object named "chatuislider" when one exists in the
        // scene.
        GameObject sliderObj = GameObject.Find("chatuislider");
        if (sliderObj != null)
        {
            sliderObj.SendMessage("OnNewMessage", SendMessageOptions.DontRequireReceiver);
        }


        bool bForceToUpdate = false;
        // In down mode the pen moves below the finished group; with auto scroll, reaching the
        // bottom clamps the pen and forces the shift below.
        if (m_bDown) 
        {
            m_fCurGroupPosY -= m_fCurGroupHeight;
            if (m_bAutoScroll && m_fCurGroupPosY <= m_RectSrc.y - m_RectSrc.height)
            {
                m_fCurGroupPosY = m_RectSrc.y - m_RectSrc.height;
                bForceToUpdate = true;
            }
        }
        float fHide = 0;
        // If the previous group's last object lies below the pen, fHide = pen Y - its y + group
        // height, e.g. pen -100, object -150, height 30 gives 80; this is added to every group's
        // shift except the newest.
        if (m_ObjList.Count >= 2)
        {
            LayoutObject last2ndLine = m_ObjList[m_ObjList.Count - 2];
            if (last2ndLine.objList[last2ndLine.objList.Count - 1].transform.localPosition.y < m_fCurGroupPosY)
            {
                fHide = m_fCurGroupPosY - last2ndLine.objList[last2ndLine.objList.Count - 1].transform.localPosition.y + m_fCurGroupHeight;                
            }
        }
            
        for (int i = 0; i < m_ObjList.Count; i++)
        {
            // The newest group gets only the base shift.
            if (i == m_ObjList.Count - 1)
            {
                fHide = 0;
            }
           
            foreach (GameObject obj in m_ObjList[i].objList)
            {
                if (!m_bDown || (m_bDown && bForceToUpdate))
                {
                    obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + m_fCurGroupHeight + (textObj.nLine - 1) * m_fCurLineHeight + fHide, obj.transform.localPosition.z);
                }

                // Visibility is recomputed for every object even when nothing moved.
                BeScreenLabel(obj);
            }
        }
    }

    //------------------------------------------------------------
    /**
    * @version     1.0
    * @return      uint
    * @brief       获取该组ID
    */
    //------------------------------------------------------------
    private uint GetGroupId()
    {
        // Post-increment, so the first group gets 0.
        return m_nGroupCreater++;
    }
    //------------------------------------------------------------
    /**
    * @version     1.0
    * @return      VOID
    * @brief       添加物件到当前Group
    */
    //------------------------------------------------------------
    private void AddObj(GameObject obj)
    {
        // Precondition: BeginHorizontal has created textObj's list.
        textObj.objList.Add(obj);
    }

    //------------------------------------------------------------
    /**
    * @version     1.0
    * @return      VOID
    * @brief       自动出框
    */
    //------------------------------------------------------------
    private void BeScreenLabel(GameObject obj)
    {
        // Objects outside the rectangle get their UILabel and any BoxCollider disabled, so hidden
        // links cannot be clicked; every object passed here must carry a UILabel.
        BoxCollider col = obj.GetComponent<BoxCollider>();
        // Visible only when rect.y - height <= y < rect.y.
        if(!m_bDown)
        {
            if (obj.transform.localPosition.y < m_RectSrc.y - m_RectSrc.height)
            {
                obj.GetComponent<UILabel>().enabled = false;
                if (col != null)
                {
                    col.enabled = false;
                }
            }
            else if (obj.transform.localPosition.y >= m_RectSrc.y)
            {
                obj.GetComponent<UILabel>().enabled = false;
                if (col != null)
                {
                    col.enabled = false;
                }
            }
            else
            {
                obj.GetComponent<UILabel>().enabled = true;
                if (col != null)
                {
                    col.enabled = true;
                }
            }
        }
        else
        {
            // Down mode uses a shifted window: visible only when y > bottom + 15 and y < top + 6.
            if (obj.transform.localPosition.y <= m_RectSrc.y - m_RectSrc.height+15)
            {
                obj.GetComponent<UILabel>().enabled = false;
                if (col != null)
                {
                    col.enabled = false;
                }
            }
            else if (obj.transform.localPosition.y >= m_RectSrc.y + 6)
            {
                obj.GetComponent<UILabel>().enabled = false;
                if (col != null)
                {
                    col.enabled = false;
                }
            }
            else
            {
                obj.GetComponent<UILabel>().enabled = true;
                if(col != null)
                {
                    col.enabled = true;
                }
            }
        }
    }

    //------------------------------------------------------------
    /**
    * @version     1.0
    * @return      float
    * @brief       获取滚动条移动比率
    */
    //------------------------------------------------------------
    public float GetSliderValue()
    {
        // Each group's share of the slider range, e.g. 20 groups gives 0.05; with zero groups the
        // float division yields infinity, which OnLayoutScroll avoids by returning first.
        float fLineNum = m_ObjList.Count;
        return 1/fLineNum;
    }

    //------------------------------------------------------------
    /**
    * @version     1.0
    * @return      VOID
    * @brief       滚动条更新
    */
    //------------------------------------------------------------
    public float OnLayoutScroll(float val)
    {
        if (m_ObjList.Count <= 0)
        {
            return 0.0f;
        }
        // val is read as a number of group heights to move.
        float fOffset = val;
        // Moves smaller than one group's slider share are ignored.
        if (Mathf.Abs(fOffset) < GetSliderValue())
        {
            return 0.0f;
        }
        // Truncates toward zero: -2.7 becomes -2, and -0.5 with 10 groups passes the check above
        // yet moves nothing and returns 0.
        int nBackUpOffset = (int)fOffset;
        // Negative val lowers all content to reveal older groups; nothing moves and 1 is returned
        // once the oldest group's first object is at or below the top edge.
        if(fOffset < 0)//向上移动
        {            
            if(m_ObjList.Count > 0)
            {
                LayoutObject temp = m_ObjList[0];
                if(temp.objList.Count>0)
                {                   
                    if(temp.objList[0].transform.localPosition.y <= m_RectSrc.y)
                    {
                        return 1f;
                    }
                }

            }
            foreach(LayoutObject temp in m_ObjList)
            {
                foreach(GameObject obj in temp.objList)
                {
                    obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + m_fCurGroupHeight * nBackUpOffset,obj.transform.localPosition.z);
                    BeScreenLabel(obj);
                }
            }
            // Moved share of the range, e.g. -2 over 20 groups gives -0.1.
            return nBackUpOffset / (float)m_ObjList.Count;
        }
            
        else  if (fOffset > 0)//向下移动
        {
            // Positive val raises content to reveal newer groups; nothing moves and 0 is returned
            // while the newest object is still above the bottom edge.
            if (m_ObjList.Count > 0)
            {
                LayoutObject temp = m_ObjList[m_ObjList.Count - 1];
                if (temp.objList.Count > 0)
                {
                    if (temp.objList[temp.objList.Count - 1].transform.localPosition.y > m_RectSrc.y - m_RectSrc.height)
                    {
                        return 0f;
                    }
                }

            }
            foreach (LayoutObject temp in m_ObjList)
            {
                foreach (GameObject obj in temp.objList)
                {
                    obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + m_fCurGroupHeight*nBackUpOffset, obj.transform.localPosition.z);
                    BeScreenLabel(obj);
                }
            }
            // Sign is flipped against the movement: 3 over 20 groups returns -0.15.
            return -nBackUpOffset / (float)m_ObjList.Count;
        }
        return 0.0f;       
    }
    //------------------------------------------------------------
    /**
    * @version     1.0
    * @return      bool
    * @brief       是否可以添加布局
    */
    //------------------------------------------------------------
    private bool GetCanDraw()
    {
        return m_bCanDraw;
    }

   
    //------------------------------------------------------------
    /**
    * @return      int
    * @brief       获取字符数量，排除颜色千万
    */
    //------------------------------------------------------------
    private int GetStringLength(string text)
    {
        // Width in half-units: codes above 128 count 2, others 1, and everything from '[' through
        // the next ']' counts nothing, e.g. "[ff0000]ab中" gives 4; "[-]" is skipped the same way.
        int nLen = text.Length;
        char[] c = text.ToCharArray();
        int nStrNum = 0;
        bool bIsColor = false;
        for (int i = 0; i < nLen; i++)
        {

            if (bIsColor == true)
            {//[ffffff]
                if (c[i] == ']')
                    bIsColor = false;
                continue;
            }
            if (c[i] == '[')
            {
                bIsColor = true;
                continue;
            }
            if (c[i] > 128)
            {
                nStrNum += 2;
            }
            else
            {
                nStrNum += 1;
            }
        }
        return nStrNum;
    }
    public int GetCharNumInPixelLength(string text,int nCharOffSet,int nPixelLen)
    {
        // nPixelLen is a budget in the same half-units as GetStringLength, counted from
        // nCharOffSet.
        int nLen = text.Length;
        char[] c = text.ToCharArray();
        int nStrNum=0;
        int nCharNum = 0;
        int nRetNum = 0;
        bool bIsColor = false;
        int nColorCount = 0;
        for (int i = nCharOffSet; i < nLen; i++)
        {

            // Bracketed characters add to both nStrNum and nColorCount, so an ASCII tag costs
            // nothing against the budget.
            if(bIsColor == true)
            {//[ffffff]
                if (c[i] == ']')
                    bIsColor = false;
                nColorCount ++;
            }
            else if(c[i] == '[')
            {
                bIsColor = true;
                nColorCount++;
            }
                
            if(c[i] >128)
            {
                nCharNum = 2;                
            }
            else
            {
                nCharNum = 1;
            }
            nStrNum += nCharNum;
            // Returns the count of characters before index i, the one that reached the budget:
            // "abcdef" from 0 with budget 4 stops at i = 3 and returns 3.
            if(nStrNum - nColorCount >= nPixelLen)
            {
                nRetNum = i - nCharOffSet ;
                break;
            }
        }
        // When the budget is never reached, or is reached on the first character, the whole rest
        // of the string is returned.
        if(nRetNum == 0)
        {
            nRetNum = nLen - nCharOffSet;
        }
        return nRetNum;
    }
    //------------------------------------------------------------
    /**
    * @version     1.0
    * @param	   text:文本 
    * @param	   color:文字颜色
    * @return      VOID
    * @brief       添加文本
    z值为当前z
    */
    //------------------------------------------------------------
    public void Label(string text, string szColor)
    {
        // -1 becomes the z of the created labels.
        Label(text, szColor, -1);
    }

    public static Vector2 CalcStringPixelRect(UIFontSet fontset, string str, float maxwidth)
    {
        // The text is wrapped to maxwidth first, then the wrapped result is measured.
        var wrap = fontset.WrapText(str, maxwidth, true, true);

        Vector2 vec = fontset.CalculatePrintedSize(wrap, true);
        ObneTra.Global.DebugLog("vec"+ vec);

        return vec;
    }    
    public void Label(string text, string szColor, float fZNumber)
    {
        // Stored even when the call is rejected below, so ShowText still uses it.
        m_fShowPosz = fZNumber;

        char[] trimChars = new char[] { '\n','\r'};
        // Only leading and trailing CR/LF are removed; inner line breaks stay.
        text = text.Trim(trimChars);


        if (GetCanDraw() == false)
        {
            ObneTra.Global.DebugLogError("Error:you can't call before BeginHorizontal or BeginVertical");
            return;
        }

        // Half-units rounded up to full-width characters: 7 ASCII characters give (7 + 1) / 2 = 4.
        int nStrNum = (GetStringLength(text)+1)/2;

        // A group already filled to the width wraps before this text starts.
        if (m_fCurGroupPosX - m_RectSrc.x >= m_RectSrc.width)
        {            
            m_fCurGroupPosX = m_fCurrentPosX;
            m_fCurGroupPosY -= m_fCurLineHeight;
        }

        // With rect x 0, width 560, pen at 280 and 15 full-width characters: (280 + 420) / 560 =
        // 1.25, so 2 lines; an exact multiple of the width still adds a line.
        float fLineNum = (m_fCurGroupPosX - m_RectSrc.x + nStrNum * mFontSize) / m_RectSrc.width;
        int nLine = (int)fLineNum+1;
        int nCurOffset = 0;
        // 560 / 28 gives 20 full-width characters per line.
        int nMaxChNum = (int)m_RectSrc.width / mFontSize;
        int nCurChNum = 0;

        string nextBeginSzColor = string.Empty;
        for (int i = 0; i < nLine; i++)
        {
            int nMaxChNumAll = nMaxChNum;
            // The first line gets only the room after the pen: pen 280 leaves 20 - 10 = 10
            // characters, passed as 20 half-units.
            if (i == 0)
            {
                nCurChNum = (int)(m_fCurGroupPosX - m_RectSrc.x);
                nMaxChNumAll = nMaxChNum - nCurChNum / mFontSize;
            }
            int nStrLen = GetCharNumInPixelLength(text,nCurOffset,nMaxChNumAll*2);
            // The last piece takes all remaining text regardless of the budget, so it may run past
            // the width.
            if(i == nLine - 1)          
            {
                nStrLen = text.Length - nCurOffset;
            }

            string text1 = text.Substring(nCurOffset, nStrLen);

            text1 = nextBeginSzColor + text1;
            nextBeginSzColor = string.Empty;
            // When the last '[' in this piece opens a tag exactly 8 characters long through ']'
            // and is not a "[-]" close, the tag is prefixed to the next piece so the color
            // continues after the break.
            int lastBeginpos = text1.LastIndexOf("[");
            //最后没有颜色结束,那么看看是不是最后一行
            if (lastBeginpos >= 0 && lastBeginpos < text1.Length - 1)
            {
                if(text1[lastBeginpos + 1] == '-')
                {
                    nextBeginSzColor = string.Empty;
                }
                else
                {
                    int pEnd = lastBeginpos;
                    for (; pEnd < text1.Length && text1[pEnd] != ']'; pEnd++) ;
                    int nLen = pEnd - lastBeginpos + 1;
                    if (nLen == 8)
                    {
                        nextBeginSzColor = text1.Substring(lastBeginpos, pEnd - lastBeginpos + 1);
                    }
                }
            }
            nCurOffset += nStrLen;
            // Measured after the carried prefix is added; the tag itself counts zero.
            int labelLen = GetStringLength(text1);
            //创建文本

            GameObject resObject = Resources.Load("UI/nguilabel", typeof(GameObject)) as GameObject;

            // A label prefab is loaded and instantiated for every piece, parented to the panel and
            // moved to its layer so it renders with it.
            GameObject MyPrefab = Object.Instantiate(resObject,
            new Vector3(m_fCurGroupPosX, m_fCurGroupPosY, 0), Quaternion.identity) as GameObject;
            MyPrefab.transform.parent = m_Panel.gameObject.transform;
            MyPrefab.layer = m_Panel.gameObject.layer;

            // New objects follow HideText's state.
            if (m_bHide)
            {
                MyPrefab.transform.localPosition = new Vector3(m_fCurGroupPosX, m_fCurGroupPosY, -999999);
            }
            else
            {
                MyPrefab.transform.localPosition = new Vector3(m_fCurGroupPosX, m_fCurGroupPosY, m_fShowPosz);
            }
            MyPrefab.transform.localScale = new Vector3(mFontSize, mFontSize, 1);
            UILabel uiLabel = MyPrefab.GetComponent<UILabel>();

            uiLabel.font = mFont;
            // The outer color wraps the piece after labelLen was measured, so it adds no width.
            if (szColor != string.Empty)
            {
                text1 = szColor + text1 + "[-]";
            }
            uiLabel.text = text1;
            uiLabel.MakePixelPerfect();
            uiLabel.enabled = true;

            AddObj(MyPrefab);
            // Integer advance of half-units times 28 / 2, e.g. 5 gives 70.
            m_fCurGroupPosX += labelLen * mFontSize / 2;
            // Every piece but the last ends its line; the last leaves the pen after the text for
            // the next call.
            if(i < nLine-1)
            {                
                m_fCurGroupPosX = m_fCurrentPosX;
                m_fCurGroupPosY -= m_fCurLineHeight;
            }            
        }
    }

    public void Link(string szBtnName, string szColor)
    {
        // The underline takes the text color and z defaults to -1.
        Link(szBtnName, szColor, szColor, -1.0f);
    }
    //------------------------------------------------------------
    /**
    * @version     1.0
    * @param	   szBtnName { type:param1:Param2 } Name
    * @param	   szColor:文字颜色
    * @return      VOID
    * @brief       添加超链接
    */
    //------------------------------------------------------------
    public void Link(string szBtnName, string szColor, string szLineColor)
    {
        Link(szBtnName, szColor, szLineColor, -1.0f);
    }
    public void Link(string szBtnName, string szColor, float fZNumber)
    {
        Link(szBtnName, szColor, szColor, fZNumber);
    }
    public void Link(string szBtnName, string szColor, string szLineColor, float fZNumber)
    {
        // Unlike Label, a rejected call leaves m_fShowPosz unchanged.
        if (GetCanDraw() == false)
        {
            ObneTra.Global.DebugLogError("Error:you can't call before BeginHorizontal or BeginVertical");
            return;
        }

        m_fShowPosz = fZNumber;

        char[] trimChars = new char[] { '\n','\r'};
        szBtnName = szBtnName.Trim(trimChars);


        //提取命令字符串
        int commandBegin = szBtnName.IndexOf("{") + "{".Length;

        // For "{item:12;3}Sword" begin is 1, end is 11, the command is "item:12;3" and the name is
        // "Sword"; the command must contain ':' because the second split element is read.
        int commandEnd = szBtnName.IndexOf("}") + "}".Length;
        string strCommand = szBtnName.Substring(commandBegin, commandEnd - commandBegin - 1);
        szBtnName = szBtnName.Substring(commandEnd, szBtnName.Length - commandEnd).Replace("{-}", string.Empty);
        string[] command_param = strCommand.Split(':');
        string type = command_param[0];
        // Parameters are separated by ';', giving "12" and "3".
        string[] param = command_param[1].Split(';');
        
        //提取结束
        int nStrNum = (GetStringLength(szBtnName) + 1)/2;

        if (m_fCurGroupPosX - m_RectSrc.x >= m_RectSrc.width)
        {
            m_fCurGroupPosX = m_fCurrentPosX;
            m_fCurGroupPosY -= m_fCurLineHeight;
        }

        // Line count, per-line budget and color carry follow the same steps as Label.
        float fLineNum = (m_fCurGroupPosX - m_RectSrc.x + nStrNum*mFontSize) / m_RectSrc.width;
        int nLine = (int)fLineNum+1;
        int nCurOffset = 0;
        int nMaxChNum = (int)m_RectSrc.width / mFontSize;
        int nCurChNum = 0;

        string nextBeginSzColor = string.Empty;
        for (int i = 0; i < nLine; i++)
        {
            int nMaxChNumAll = nMaxChNum;
            if (i == 0)
            {
                nCurChNum = (int)(m_fCurGroupPosX-m_RectSrc.x);
                nMaxChNumAll = nMaxChNum - nCurChNum / mFontSize;
            }
            int nStrLen = GetCharNumInPixelLength(szBtnName, nCurOffset, nMaxChNumAll * 2);            
            if (i == nLine - 1)
            {
                nStrLen = szBtnName.Length - nCurOffset;
            }

            string text1 = szBtnName.Substring(nCurOffset, nStrLen);
            text1 = nextBeginSzColor + text1;
            nextBeginSzColor = string.Empty;
            //计算下一行这里到底需不需要颜色

            int lastBeginpos = text1.LastIndexOf("[");
            //最后没有颜色结束,那么看看是不是最后一行
            if (lastBeginpos >= 0 && lastBeginpos < text1.Length - 1)
            {
                if (text1[lastBeginpos + 1] == '-')
                {
                    nextBeginSzColor = string.Empty;
                }
                else
                {
                    int pEnd = lastBeginpos;
                    for (; pEnd < text1.Length && text1[pEnd] != ']'; pEnd++) ;
                    int nLen = pEnd - lastBeginpos + 1;
                    if (nLen == 8)
                    {
                        nextBeginSzColor = text1.Substring(lastBeginpos, pEnd - lastBeginpos + 1);
                    }
                }
            }
            nCurOffset += nStrLen;
            int labelLen = GetStringLength(text1);

            // The underline is '_' repeated 1.25 times the label's half-unit width, truncated: 8
            // gives 10.
            int lineLen = (int)(labelLen * 1.25);
            string lineText = new string('_', lineLen);

            //创建连接inputbox
            GameObject resObject = Resources.Load("UI/nguilink", typeof(GameObject)) as GameObject;
            // Each piece makes two objects at one position: this link object holding the collider
            // and handler, and a plain label drawn as the underline.
            GameObject MyPrefab = Object.Instantiate(resObject,
             new Vector3(m_fCurGroupPosX,m_fCurGroupPosY,0), Quaternion.identity) as GameObject;
            MyPrefab.transform.parent = m_Panel.gameObject.transform;
            MyPrefab.layer = m_Panel.gameObject.layer;

            if (m_bHide)
            {
                MyPrefab.transform.localPosition = new Vector3(m_fCurGroupPosX, m_fCurGroupPosY, -999999);
            }
            else
            {
                MyPrefab.transform.localPosition = new Vector3(m_fCurGroupPosX, m_fCurGroupPosY, m_fShowPosz);
            }
            MyPrefab.transform.localScale = new Vector3(mFontSize, mFontSize, 1);

            //创建文本
            GameObject resObject1 = Resources.Load("UI/nguilabel", typeof(GameObject)) as GameObject;
            GameObject lableObj = Object.Instantiate(resObject1,
            new Vector3(m_fCurGroupPosX, m_fCurGroupPosY, 0), Quaternion.identity) as GameObject;
            lableObj.transform.parent = m_Panel.gameObject.transform;
            lableObj.layer = m_Panel.gameObject.layer;
            if (m_bHide)
            {
                lableObj.transform.localPosition = new Vector3(m_fCurGroupPosX, m_fCurGroupPosY, -999999);
            }
            else
            {
                lableObj.transform.localPosition = new Vector3(m_fCurGroupPosX, m_fCurGroupPosY, m_fShowPosz);
            }
            lableObj.transform.localScale = new Vector3(mFontSize, mFontSize, 1);
            UILabel lbllb = lableObj.GetComponent<UILabel>();

            lbllb.font = mFont;
            if (szLineColor != string.Empty)
            {
                lineText = szLineColor + lineText + "[-]";
            }
            lbllb.text = lineText;
            lbllb.MakePixelPerfect();
            lbllb.enabled = true;
            // The underline is added before the link object, so a group's last object is a link.
            AddObj(lableObj);


            BoxCollider col = MyPrefab.GetComponent<BoxCollider>();
            // Collider spans the piece in local units: 8 half-units give size 4 and center 2,
            // which at scale 28 is 112 wide, matching the pen advance 8 * 28 / 2.
            col.center = new Vector3(labelLen / 4.0f, col.center.y, col.center.z);
            col.size = new Vector3(labelLen / 2.0f, col.size.y, col.size.z);
            UILabel uiLabel = MyPrefab.GetComponent<UILabel>();
            NGUILinkEvt evthandler = MyPrefab.GetComponent<NGUILinkEvt>();
            // Without a handler on the prefab, the parsed type and parameters are dropped.
            if (evthandler != null)
            {
                evthandler.mSzType = type;
                evthandler.mSzPram = param;
            }
            uiLabel.font = mFont;
            if (szColor != string.Empty)
            {
                // Color is applied after labelLen was measured, so it adds no width.
                text1 = szColor + text1 + "[-]";
            }
            uiLabel.text = text1;
            uiLabel.MakePixelPerfect();
            uiLabel.enabled = true;

            AddObj(MyPrefab);
            m_fCurGroupPosX += labelLen * mFontSize / 2;
            if (i < nLine - 1)
            {
                m_fCurGroupPosX = m_fCurrentPosX;
                m_fCurGroupPosY -= m_fCurLineHeight;
            }
        }
    }
}
