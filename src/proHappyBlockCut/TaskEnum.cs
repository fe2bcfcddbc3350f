namespace proHappyBlockCut
{
    /// <summary>
    /// Daily task ids, the index into HD_DataManager.taskArray.
    /// </summary>
    public enum TaskEnum : int
    {
        GetXJ = 4,
        GetCount1Money = 6,
        GetCount2Money = 7,
    }
}
