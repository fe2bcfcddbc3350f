namespace proHappyBlockCut
{
    /// <summary>
    /// Indexes of the clips under Resources/Audio.
    /// </summary>
    public class AudioPath
    {
        public const int Button = 0;
    }

    /// <summary>
    /// Clip indexes of the event panels.
    /// </summary>
    public enum AudioClas : int
    {
        UI = 0,
        YaoJiangChoose = 7,
        YaoJiangMachine,
        YaoJiangBall,
        YaoJiangCancle,
    }
}
