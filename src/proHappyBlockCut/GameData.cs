namespace proHappyBlockCut
{
    /// <summary>
    /// Data handed to a panel; PanelText keeps one.
    /// </summary>
    public class GameData
    {
    }
}
