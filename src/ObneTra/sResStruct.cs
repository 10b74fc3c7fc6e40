namespace ObneTra
{
    /// <summary>
    /// 版本文件中的一行: a resource file name and its MD5.
    /// </summary>
    public struct sResStruct
    {
        public string name;
        public string md5;
    }
}
