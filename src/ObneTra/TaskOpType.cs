namespace ObneTra
{
    /// <summary>
    /// 任务通知的操作. The op byte of S2C_TaskNotify; TaskNotify.mOpCode is an int compared in a
    /// switch, so these are int constants, not an enum.
    /// </summary>
    public static class TaskOpType
    {
        public const int TASK_OP_ADD = 0; // 添加
        public const int TASK_OP_DEL = 1; // 删除
    }
}
