/*
 * Opens the window named after this button, e.g. "BagUIBtn(Clone)" opens "BagUI".
 */
using UnityEngine;
using ObneTra;
public class UIBtnEvent : MonoBehaviour {

    void OnClick()
    {
        string Uiname = transform.gameObject.name.Replace("Btn(Clone)", string.Empty);
        UIManager.Instance.OpenUi(Uiname, true);
    }
}
