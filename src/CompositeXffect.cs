/*
 * Groups the XffectComponent effects found on its direct children so they can be switched on and
 * off together. Awake gathers them once through Initialize. Active and DeActive pass the call to
 * every gathered effect. LateUpdate hides this object once none of their objects are active.
 */
using UnityEngine;
using System.Collections;

public class CompositeXffect : MonoBehaviour
{
    private ArrayList XffectList = new ArrayList();

    void Awake()
    {
        Initialize();
    }
    public void Initialize()
    {
        // A non-empty list means the scan already ran, so repeated calls do nothing. If no child
        // had a component, the list stays empty and a later call scans again.
        if (XffectList.Count > 0)
            return;

        foreach (Transform child in this.transform)
        {
            XffectComponent com = child.GetComponent<XffectComponent>();
            if (com == null)
                continue;
            com.Initialize();
            XffectList.Add(com);
        }
    }

    public void Active()
    {
        // The object is activated first, because the child effects live under it.
        if (!this.gameObject.active)
            this.gameObject.active = true;
        foreach (XffectComponent com in XffectList)
            com.Active();
    }

    /// <summary>
    /// 反激活合成特效
    /// note：并不会去把自己隐藏，而由合成特效的reuse组件在Update中进行判断
    /// </summary>
    public void DeActive()
    {
        foreach (XffectComponent com in XffectList)
            com.DeActive();
    }

    void LateUpdate()
    {
        for (int i = 0; i < XffectList.Count; i++)
        {
            XffectComponent com = (XffectComponent)XffectList[i];
            if (com.gameObject.active)
                return;
        }

        // With an empty list this runs on the first LateUpdate, so a composite with no effect
        // children hides itself at once.
        this.gameObject.active = false;
    }
}
