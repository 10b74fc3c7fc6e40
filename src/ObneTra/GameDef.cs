namespace ObneTra
{
    /// <summary>
    /// Byte sizes of the fields in a server message, used to step past a field once it is read.
    /// </summary>
    public static class GameDef
    {
        public const int INT_SIZE = 4;
        public const int FLOAT_SIZE = 4;
        public const int SHORT_SIZE = 2;
        public const int USHORT_SIZE = 2;
    }
}
