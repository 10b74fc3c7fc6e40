using ObneTra;

public class InitCreateRoleUI : UiBase
{
    // Use this for initialization
    void Start()
    {
        // Hands over to the character creation screen as soon as this loader starts.
        UIManager.Instance.OpenUi(UIManager.CreateRole_Name, true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
