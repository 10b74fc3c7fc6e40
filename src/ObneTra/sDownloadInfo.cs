/*
 * Describes one download request passed around by DownLoadConfig and LowDownLoad; the constructor
 * sets uDownLoadFlag to t_none and leaves every other field at its default.
 */
using System.Security.Cryptography;
using UnityEngine;

namespace ObneTra
{
    public class sDownloadInfo
    {
        public string path;
        public string name;
        public bool bGetNameFromUrl;
        public eDownloadResType type;
        public eDownloadFlag uDownLoadFlag;
        public ProcessBarCallBack callback;
        public sDownloadInfo() { uDownLoadFlag = eDownloadFlag.t_none; }
    }
}
