/*
 * A touch-sensitive marker that follows a named scene object. Each frame it copies the target's
 * world position, and until a target is found it looks one up by targetName. It forwards mouse
 * presses and releases to that target, and on start it points every child exSprite at the main
 * camera.
 */
using UnityEngine;

public class NpcMark : TouchHandler
{
    public GameObject target;
    public string targetName;

    public override void Start()
    {
        base.Start();
        Camera currentCamera = Camera.mainCamera;
        if (currentCamera != null)
        {
            exSprite[] spriteList = (exSprite[])base.gameObject.GetComponentsInChildren<exSprite>();
            for (int i = 0; i < spriteList.Length; i++)
            {
                ((exSprite)spriteList[i]).renderCamera = Camera.main;
            }
        }
    }

    public override void Update()
    {
        base.Update();

        if (target != null)
        {
            base.gameObject.transform.position = target.transform.position;
        }
        else
        {
            // GameObject.Find runs every frame while no object of that name exists, so the marker
            // stays where it is until the target appears.
            target = GameObject.Find(targetName);

        }
    }

    void OnMouseDown()
    {
        if (target)
        {
            target.SendMessage("OnMouseDown");
        }
    }

    void OnMouseUp()
    {
        if (target)
        {
            target.SendMessage("OnMouseUp");
        }
    }
}
