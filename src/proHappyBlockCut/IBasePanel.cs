namespace proHappyBlockCut
{
    /// <summary>
    /// Marker type of every panel that UIManager shows.
    /// </summary>
    public interface IBasePanel
    {
    }
}
