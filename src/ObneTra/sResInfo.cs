using UnityEngine;

namespace ObneTra
{
    /// <summary>
    /// 场景资源: one bundle that UIProgressBar downloads and places, with its download and its
    /// file size for the progress.
    /// </summary>
    public class sResInfo
    {
        public string strName;
        public WWW www;
        public uint nFileSize;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
    }
}
