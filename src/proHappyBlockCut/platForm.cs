namespace proHappyBlockCut
{
    /// <summary>
    /// Platform the game runs on; android is the default.
    /// </summary>
    public enum platForm : int
    {
        android = 0,
        ios,
    }
}
