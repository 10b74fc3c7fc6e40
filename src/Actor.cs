using UnityEngine;
using ObneTra;

/// <summary>
/// Base of every scene character and clickable scene object; touches reach its OnMouseDown and
/// OnMouseUp through TouchHandler. MoveTo walks the actor in a straight line, and when the local
/// player arrives, the NPC menu or dungeon window asked for by the click that sent it opens. The
/// camera fields hold the orbit limits of the 3D player camera.
/// </summary>
public class Actor : TouchHandler
{
    public EActorType actorType;
    public int index;
    /// <summary>
    /// Height above the feet where the name label and the blood bar sit in 3D.
    /// </summary>
    public float height = 2f;
    /// <summary>
    /// NPC whose menu opens on arrival; -1 for none.
    /// </summary>
    public int openNpcMenuID = -1;
    public bool openDungeonUI;
    public bool openYXDungeonUI;

    public float cameraScollSpeed;
    public float maxDistance;
    public float minDistance;
    public float maxRotation;
    public float minRotation;
    /// <summary>
    /// Camera yaw (x) and pitch (y) in degrees.
    /// </summary>
    public Vector2 rotation;

    /// <summary>
    /// Walking speed in world units per second (the 3D player's NavMeshAgent speed).
    /// </summary>
    protected float mSpeed = 12f;
    protected bool mMoving;
    protected Vector3 mMoveTarget;
    bool mHasMark;
    Vector3 mMarkPos;

    public override void Start()
    {
        base.Start();
        BoxCollider box = GetComponentInChildren<BoxCollider>();
        if (box != null)
        {
            height = (box.center.y + box.size.y / 2) * box.transform.lossyScale.y;
        }
    }

    public override void Update()
    {
        base.Update();
        if (!mMoving)
        {
            return;
        }
        Vector3 pos = Vector3.MoveTowards(transform.position, mMoveTarget, mSpeed * Time.deltaTime);
        transform.position = pos;
        if (pos == mMoveTarget)
        {
            mMoving = false;
            OnArrived();
        }
    }

    /// <summary>
    /// Cancels a pending click-to-move; the player actors override it.
    /// </summary>
    public virtual void CanMove(bool ok)
    {
    }

    public void ClearFlags()
    {
        openNpcMenuID = -1;
        openDungeonUI = false;
        openYXDungeonUI = false;
    }

    public virtual void MoveTo(Vector3 pos)
    {
        mMoveTarget = pos;
        mMoving = true;
        FaceTo(pos);
    }

    /// <summary>
    /// Marks the spot the walk is for (the NPC or entrance clicked); the actor turns to it on
    /// arrival.
    /// </summary>
    public void OnPlaceMark(Vector3 pos)
    {
        mMarkPos = pos;
        mHasMark = true;
    }

    protected virtual void FaceTo(Vector3 pos)
    {
        Vector3 look = new Vector3(pos.x, transform.position.y, pos.z);
        if (look != transform.position)
        {
            transform.LookAt(look);
        }
    }

    protected virtual void OnArrived()
    {
        if (mHasMark)
        {
            FaceTo(mMarkPos);
            mHasMark = false;
        }
        if (openNpcMenuID != -1)
        {
            GameClient.Instance.getMenu(openNpcMenuID);
        }
        if (openDungeonUI)
        {
            UIManager.Instance.OpenUi("MobDungeonBoardUI", true);
        }
        if (openYXDungeonUI)
        {
            if (GameClient.Instance.MyAccount.mLevel < 22)
            {
                MessageBoxManager.Instance.MessageLabel("等级不足22级,不能进入");
            }
            else
            {
                UIManager.Instance.OpenUi("MobYXFBUI", true);
            }
        }
        ClearFlags();
    }
}
