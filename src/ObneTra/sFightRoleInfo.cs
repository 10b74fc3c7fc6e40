using UnityEngine;

namespace ObneTra
{
    /// <summary>
    /// 战斗中的角色: its object in the scene and its life at the start of the fight.
    /// </summary>
    public class sFightRoleInfo
    {
        public GameObject obj;
        public int nLife;
    }
}
