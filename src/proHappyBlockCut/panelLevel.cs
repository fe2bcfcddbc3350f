/*
 * Panel layer ids used when creating and showing panels through UIManager.
 */
namespace proHappyBlockCut
{
    public enum panelLevel : int
    {
        Normal = 0,
        Tips = 1,
    }
}
