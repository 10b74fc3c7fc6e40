using UnityEngine;

namespace ObneTra
{
    /// <summary>
    /// 战斗镜头和站位. One fight camera with the nine slot positions and rotations of each side;
    /// FightRender.AddFightCamera allocates the four arrays with nine entries each.
    /// </summary>
    public class sFightPosInfo
    {
        public Camera cam;
        public Vector3[] vLeftPos;
        public Quaternion[] vLeftRot;
        public Vector3[] vRightPos;
        public Quaternion[] vRightRot;
    }
}
