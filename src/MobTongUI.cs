using UnityEngine;
using ObneTra;

/// <summary>
/// Tab container of the guild screens; only handles closing.
/// </summary>
public class MobTongUI : UIPageSet
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGetChildrenMessage(GameObject obj)
    {
        switch (obj.name)
        {
            case "close":
                UIManager.Instance.CloseUi(this.name);
                break;
        }
    }
}
