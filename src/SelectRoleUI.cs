/*
 * Shows the character names from mRoleList as a list built from a template. Tapping a name
 * highlights it green and turns the previous one white. The select button sends the chosen name to
 * GameClient and unloads this screen.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class SelectRoleUI : UiBase
{
    public GameObject SelectRolePannel;

    public GameObject RoleNameTemplate;
    public UIGrid RoleNameGrid;
    /// <summary>
    /// Static, so a list set before the window exists is still used by OpenWindow.
    /// </summary>
    public static List<string> mRoleList;

    private int mSelectRoleId;
    void Awake()
    {
        foreach (UILabel text in gameObject.GetComponentsInChildren<UILabel>())
        {
            text.font = UIManager.Instance.MyFont;
            text.MakePixelPerfect();
        }

        RoleNameTemplate.SetActiveRecursively(false);
    }

    void Start()
    {

    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        RoleNameTemplate.SetActiveRecursively(false);
        ShowRoleList(mRoleList);
    }

    // Update is called once per frame
    void Update()
    {

    }
    //卸载登陆
    public void UnloadLogin()
    {
        UIManager.Instance.CloseUi(this.name);
        UIManager.Instance.DestroyUI(this.name);
        UnityEngine.Object.Destroy(this.gameObject);
        DownloadManager.Instance.UnloadRes("ui/" + this.name + ".unity3D");
    }

    void OnGetChildrenMessage(GameObject obj)
    {
        string objName = obj.name;
        if (obj.name.StartsWith("namebg"))
        {
            GameObject bg = RoleNameGrid.transform.FindChild("rolename" + mSelectRoleId.ToString()).gameObject;
            UISprite sprite = bg.GetComponentInChildren<UISprite>();
            sprite.color = Color.white;

            // The index is the text after the 8-character "rolename" prefix of the clicked
            // background's parent, for example "rolename2" gives 2.
            mSelectRoleId = int.Parse(obj.transform.parent.name.Substring(8));
            bg = RoleNameGrid.transform.FindChild("rolename" + mSelectRoleId.ToString()).gameObject;
            sprite = bg.GetComponentInChildren<UISprite>();
            sprite.color = Color.green;
        }
        else
        {
            switch (obj.name)
            {
                case "btnSelectRole":
                    // mSelectRoleId starts at 0, so the first role is sent if no name was tapped.
                    GameClient.Instance.selectRole(mRoleList[mSelectRoleId]);
                    UIManager.Instance.CloseUi(this.name);
                    UnloadLogin();
                    break;
            }
        }
    }

    public void ShowRoleList(List<string> lst)
    {
        mRoleList = lst;
        int roleIndex = 0;
        // Deletes rolename0, rolename1 and so on, stopping at the first index that has nothing to
        // delete.
        while (RoleNameGrid.DelChildrenWithName("rolename" + roleIndex.ToString()))
        {
            roleIndex++;
        }
        roleIndex = 0;
        foreach (string roleName in lst)
        {
            GameObject obj = RoleNameGrid.AddChildFromTemplate(RoleNameTemplate, "rolename" + roleIndex.ToString(), false);
            obj.GetComponentInChildren<UILabel>().text = roleName;
            roleIndex++;
        }
        RoleNameGrid.Reposition();
        // Re-highlights the kept selection index in green.
        GameObject bg = RoleNameGrid.transform.FindChild("rolename" + mSelectRoleId.ToString()).gameObject;
        UISprite sprite = bg.GetComponentInChildren<UISprite>();
        sprite.color = Color.green;
    }
}
