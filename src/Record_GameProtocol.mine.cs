/*
 * Holds a login's name and password, plus enum values for a login's status.
 */
using UnityEngine;

public struct LoginInfo
{
    public string name;
    public string password;
};
internal enum LoginStatus
{
    LS_Unknown = 0,
    LS_NewGame = 1,
    LS_ContinueGame = 2,
    LS_SwitchAccount = 3,
}
