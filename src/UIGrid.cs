/*
 * Lays out this object's children on a grid of cellWidth by cellHeight cells, choosing each cell
 * from the child's slot number and the Arrangement. Reposition builds the child list, sorts it by
 * name if asked, and passes each child's slot to PosChild, which computes its local position. With
 * AutoHideUnVisible set, children made by AddChildFromTemplate are recorded in mChildren.
 * UpdateVisibleGameObject then detaches children whose cells fall outside a UIPanel's view and
 * reattaches the visible ones. Because detached children leave the hierarchy, the lookup and
 * delete helpers also search mChildren when a child is not found by name under this transform.
 */
#define REPEAT_EVERY_LATE_UPDATE

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script will automatically reposition all child objects (even recursively).
/// Usually you would want to use a UIPanel to wrap around these bad boys, and the UIDraggablePanel
/// if you want to drag these child objects around.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Grid")]
[ExecuteInEditMode]
public class UIGrid : MonoBehaviour
{
	/// <summary>
	/// Horizontal fills rows left to right and HorizontalToLeft fills them right to left.
	/// HorizontalCenter centres each row on x = 0. Vertical and VerticalCenter swap the axes, so
	/// maxPerLine counts items down a column.
	/// </summary>
	public enum Arrangement
	{
		Horizontal,
		Vertical,
		HorizontalCenter,
        HorizontalToLeft,
        VerticalCenter,
	}

    /// <summary>
    /// Zero makes PosChild and UpdateVisibleGameObject return without moving anything.
    /// </summary>
    public int maxPerLine = 1;
	public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public bool repositionNow = false;
    public bool sorted = false;
    /// <summary>
    /// When above zero, rows wrap after this many and further pages are laid to the right, each
    /// maxPerLine cells wide; zero gives one unbounded page.
    /// </summary>
    public int maxPerColumn;
    /// <summary>
    /// When set, Reposition takes its children from mChildren instead of the transform, and it
    /// positions inactive ones too.
    /// </summary>
    public bool AutoHideUnVisible;
    /// <summary>
    /// Can hold objects that UpdateVisibleGameObject has detached, so it is not always a subset of
    /// this transform's children.
    /// </summary>
    List<GameObject> mChildren = new List<GameObject>();
	/// <summary>
	/// Single initial update to reposition objects.
	/// </summary>

    void Start ()
	{
		Reposition();
	}

	/// <summary>
	/// Call this method when you add new objects to the grid.
	/// </summary>

	void Update ()
	{
        // The flag is cleared first, so setting it once gives exactly one Reposition.
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
	}

    /// <summary>
    /// Object.Destroy takes effect only at the end of the frame, so childCount and the indices stay
    /// stable during this loop. Inactive children still under this transform are kept.
    /// </summary>
    public void ClearActivedChild()
    {
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            GameObject child = gameObject.transform.GetChild(i).gameObject;

            if (child.active)
            {
                child.SetActiveRecursively(false);

                UnityEngine.Object.Destroy(child);

                mChildren.Remove(child);
            }
        }

        // Destroys tracked objects that have been detached from the grid; they cannot be reached
        // through the child loop above.
        foreach (GameObject go in mChildren)
        {
            if (go.transform.parent != gameObject.transform)
                UnityEngine.Object.Destroy(go);
        }

        mChildren.Clear();
    }

    /// <summary>
    /// Returns true if an object with this name was destroyed. Only the first match is removed, and
    /// the return right after the Remove keeps the foreach from running on a changed list.
    /// </summary>
    public bool DelChildrenWithName(string sname)
    {
        Transform child = gameObject.transform.FindChild(sname);

        if (child == null)
        {
            if (AutoHideUnVisible)
            {
                foreach (GameObject go in mChildren)
                {
                    if (go.name == sname)
                    {
                        mChildren.Remove(go);
                        UnityEngine.Object.Destroy(go);
                        return true;
                    }
                }
            }

            return false;
        }


        mChildren.Remove(child.gameObject);

        UnityEngine.Object.Destroy(child.gameObject);

        return true;
    }

    /// <summary>
    /// Counts children that are not named "display", skipping inactive ones when hideInactive is
    /// set, and multiplies by cellWidth, e.g. 4 counted children at 200 give 800. maxPerLine is not
    /// considered.
    /// </summary>
    public float width
    {
        get
        {
            Transform t = transform;
            int index = 0;

            for (int i = 0, imax = t.childCount; i < imax; ++i)
            {
                Transform child = t.GetChild(i);
                if (child.name == "display") continue;

                if (!child.gameObject.active && hideInactive) continue;

                ++index;
            }

            return index * this.cellWidth;
        }
    }

    /// <summary>
    /// With forcecreate false, an existing child or detached tracked object with the same name is
    /// returned instead of a new copy; a detached one gets its widgets unhidden.
    /// </summary>
    public GameObject AddChildFromTemplate(GameObject template,string sname=null, bool forcecreate = true)
    {
        if (!forcecreate)
        {
            Transform existing = gameObject.transform.FindChild(sname);

            if (existing != null)
                return existing.gameObject;

            if (AutoHideUnVisible)
            {
                foreach (GameObject child in mChildren)
                {
                    if (child.name == sname)
                    {
                        UIPanel.HideWidgets(child, false);
                        return child.gameObject;
                    }
                }
            }
        }

        GameObject go = UnityEngine.Object.Instantiate(template) as GameObject;

        go.SetActiveRecursively(true);

        if (sname != null)
        {

            go.name = sname;

        }

        // Setting the parent keeps the world position, so the template's local position and scale
        // are saved here and restored after reparenting.
        Vector3 position = go.transform.localPosition;

        Vector3 scale = go.transform.localScale;

        go.transform.parent = gameObject.transform;

        go.transform.localPosition = position;
        go.transform.localScale = scale;

        if (AutoHideUnVisible)
            mChildren.Add(go);

        return go;
    }

    /// <summary>
    /// Uses the same cell formulas as PosChild on a copy of mChildren, so sorting does not reorder
    /// the tracked list. Every child takes a slot, visible or not, which keeps the slots in step
    /// with Reposition's AutoHideUnVisible path.
    /// </summary>
    public void UpdateVisibleGameObject(UIPanel panel)
    {
        int index = 0;
        int itemline = 0;
        if (this.maxPerLine == 0) return;
        int pagestride = this.maxPerLine * this.maxPerColumn;
        List<GameObject> ordered = new List<GameObject>(mChildren);
        if (sorted) ordered.Sort((a, b) => SortByName(a.transform, b.transform));
        foreach (GameObject child in ordered)
        {

            if (pagestride > 0)
            {
                itemline = index / pagestride;
            }

            Vector2 size = Vector2.one;
            Vector2 pos = Vector2.zero;

            switch (this.arrangement)
            {
                case Arrangement.Horizontal:
                    {
                        // Example with maxPerLine 3 and maxPerColumn 2: index 7 gives page 1, x =
                        // 1 + 3 = 4 and y = 2 % 2 = 0.
                        float x = (float)(index % this.maxPerLine) + itemline * maxPerLine;
                        int y = index / this.maxPerLine;
                        if (this.maxPerColumn > 0) y = y % this.maxPerColumn;
                        pos = new Vector2(this.cellWidth * x, -this.cellHeight * y);
                    }
                    break;

                case Arrangement.HorizontalCenter:
                    {
                        float x = (float)(index % this.maxPerLine) - ((float)(this.maxPerLine - 1) * 0.5f) + itemline * maxPerLine;
                        int y = index / this.maxPerLine;
                        if (this.maxPerColumn > 0) y = y % this.maxPerColumn;
                        pos = new Vector2(this.cellWidth * x, -this.cellHeight * y);
                    }
                    break;

                case Arrangement.HorizontalToLeft:
                    {
                        float x = (float)(this.maxPerLine - 1 - index % this.maxPerLine) + itemline * maxPerLine;
                        int y = index / this.maxPerLine;
                        if (this.maxPerColumn > 0) y = y % this.maxPerColumn;
                        pos = new Vector2(this.cellWidth * x, -this.cellHeight * y);
                    }
                    break;
                // This case applies neither the page shift nor the maxPerColumn wrap.
                case Arrangement.Vertical:
                    {
                        float x = (float)(index % this.maxPerLine);
                        int y = index / this.maxPerLine;
                        pos = new Vector3(this.cellWidth * y, -this.cellHeight * x);
                    }
                    break;

                case Arrangement.VerticalCenter:
                    {
                        float x = (float)(index % this.maxPerLine) - ((float)(this.maxPerLine - 1) * 0.5f) + itemline * maxPerLine;
                        int y = index / this.maxPerLine;
                        if (this.maxPerColumn > 0) y = y % this.maxPerColumn;
                        pos = new Vector3(this.cellWidth * y, -this.cellHeight * x, 0f);
                    }
                    break;
            }


            // The cell is shifted by the grid's own local position before the panel is asked
            // whether it is visible.
            pos.x = pos.x + this.transform.localPosition.x;
            pos.y = pos.y + this.transform.localPosition.y;

            // leftTop keeps the cell's top-left corner, and pos becomes the bottom-right corner,
            // so the four corners can be passed below.
            Vector2 leftTop = pos;
            pos.x = pos.x + this.cellWidth;
            pos.y = pos.y - this.cellHeight;

            Transform ptransform = panel.transform;

            Vector3 lp = child.transform.localPosition;
            Vector3 ls = child.transform.localScale;

            if (panel.IsVisibleLocal(
                pos,
                new Vector2(pos.x, leftTop.y), new Vector2(leftTop.x, pos.y), leftTop)
                )
            {
                child.transform.parent = gameObject.transform;
                UIPanel.HideWidgets(child,false);
                
            }
            else
            {
                // A hidden child stays active, and its widgets are removed from the panel and
                // hidden. It is then detached, so the grid no longer holds it as a child.
                if (child.active)
                {
                    UIWidget[] pwidgets = child.GetComponentsInChildren<UIWidget>();
                    foreach (UIWidget go in pwidgets)
                    {
                        panel.RemoveWidget(go);
                    }
                    UIPanel.HideWidgets(child, true);
                    child.active = true;

                }
                child.transform.parent = null;

            }

            // Restoring the saved values keeps the child's grid-local coordinates across the
            // detach and reattach.
            child.transform.localPosition = lp;
            child.transform.localScale = ls;

            ++index;
        }
    }
    /// <summary>
    /// string.Compare is culture-aware and compares character by character, so "item10" sorts
    /// before "item2".
    /// </summary>
    static public int SortByName (Transform a, Transform b) { return string.Compare(a.name, b.name); }
    
    /// <summary>
    /// Do the repositioning of the element.
    /// </summary>

    void PosChild(int index, Transform it)
    {
        if (this.maxPerLine == 0) return;

        // Depending on the arrangement, appropriately position the object

        int itemline =0;
        // pagestride is the number of slots in one page, e.g. 3 per line times 2 rows is 6;
        // without a positive maxPerColumn every slot stays on page 0.
        int pagestride = this.maxPerLine * this.maxPerColumn;
        if (pagestride > 0)
        {
            itemline = index / pagestride;
        }

        switch (this.arrangement)
        {
            case Arrangement.Horizontal:
                {
                    float x = (float)(index % this.maxPerLine) + itemline * maxPerLine;
                    int y = index / this.maxPerLine;
                    if (this.maxPerColumn > 0) y = y % this.maxPerColumn;
                    it.localPosition = new Vector3(this.cellWidth * x, -this.cellHeight * y, 0f);
                }
                break;

            case Arrangement.HorizontalCenter:
                {
                    // The offset (maxPerLine - 1) / 2 centres a row: with 3 per line the columns
                    // fall at -1, 0 and 1 times cellWidth.
                    float x = (float)(index % this.maxPerLine) - ((float)(this.maxPerLine - 1) * 0.5f) + itemline * maxPerLine;
                    int y = index / this.maxPerLine;
                    if (this.maxPerColumn > 0) y = y % this.maxPerColumn;
                    it.localPosition = new Vector3(this.cellWidth * x, -this.cellHeight * y, 0f);
                }
                break;

            case Arrangement.HorizontalToLeft:
                {
                    // The column is mirrored, so index 0 with 3 per line lands in column 2.
                    float x = (float)(this.maxPerLine - 1 - index % this.maxPerLine) + itemline * maxPerLine;
                    int y = index / this.maxPerLine;
                    if (this.maxPerColumn > 0) y = y % this.maxPerColumn;
                    it.localPosition = new Vector3(this.cellWidth * x, -this.cellHeight * y, 0f);
                }
                break;
            case Arrangement.Vertical:
                {
                    float x = (float)(index % this.maxPerLine);
                    int y = index / this.maxPerLine;
                    it.localPosition = new Vector3(this.cellWidth * y, -this.cellHeight * x, 0f);
                }
                break;

            case Arrangement.VerticalCenter:
                {
                    // Reposition sets maxPerLine to the active count for this case, so index /
                    // maxPerLine is 0 and the items form one column. Three items at cellHeight 200
                    // sit at y = 200, 0 and -200.
                    float x = (float)(index % this.maxPerLine) - ((float)(this.maxPerLine - 1) * 0.5f) + itemline * maxPerLine;
                    int y = index / this.maxPerLine;
                    if (this.maxPerColumn > 0) y = y % this.maxPerColumn;
                    it.localPosition = new Vector3(this.cellWidth * y, -this.cellHeight * x, 0f);
                }
                break;
        }
    }
    /// <summary>
    /// Linear search by reference equality over the tracked objects.
    /// </summary>
    bool isInChildren(GameObject obj)
    {
        foreach (GameObject go in mChildren)
        {
            if (go == obj)
                return true;
        }
        return false;
    }
    public void Reposition()
    {

        Transform myTrans = transform;
        int index = 0;
        int row =0 ;

        // Create a list of sorted children
        List<Transform> list = new List<Transform>();
        // When tracking is on, the list includes detached objects, so they keep their slots while
        // out of view.
        if (AutoHideUnVisible)
        {
            for (int i = 0; i < mChildren.Count; i++)
            {
                list.Add(mChildren[i].transform);
            }
        }
        else
        {
            for (int i = 0; i < myTrans.childCount;i++)
            {
                list.Add(myTrans.GetChild(i)); 
            }
        }
        if (sorted) list.Sort(SortByName);

        int enablecount = 0;

        // The count takes every active entry, including ones named "display", and replaces the
        // public maxPerLine; if none are active, the old value is kept.
        if (this.arrangement == Arrangement.VerticalCenter)
        {
            foreach (Transform t in list)
            {
                if (!t.gameObject.active) continue;

                ++enablecount;
            }

            if (enablecount > 0)
            {
                this.maxPerLine = enablecount;
            }
        }

        foreach (Transform t in list)
        {
            // Inactive children are skipped only when tracking is off, since tracked children are
            // positioned whether active or not.
            if(!AutoHideUnVisible)
            {   
                if (!t.gameObject.active && hideInactive)
                continue;
            }

            if (t.name == "display") continue;

            // With maxPerLine above zero, row * maxPerLine + index equals the count of children
            // already placed, so skipped children take no slot.
            PosChild(row * maxPerLine + index, t);

            if (++index >= maxPerLine && maxPerLine > 0)
            {
                index = 0;
                ++row;
            }
        }
    }
}
