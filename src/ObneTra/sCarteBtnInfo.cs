namespace ObneTra
{
    /// <summary>
    /// 玩家菜单上的一个按钮: its label and what it does.
    /// </summary>
    public class sCarteBtnInfo
    {
        public string text;
        public CarteButtonType type;
    }
}
