/// <summary>
/// Holds the parameterless Empty delegate used for static events and the EventNames list, whose
/// first member __NONE_ is the default value.
/// </summary>
public class GameEvent
{
    public delegate void Empty();

    public enum EventNames
    {
        __NONE_,
        BeginGame,
        BossDied,
        BossOutOfView,
        BossInView,
        BossFight,
        MobileBoss,
        EscortDied,
        LevelComplete,
        PlayerDied,
        PlayerOutOfView,
        Press,
        Release,
        CutSceneBegin,
    }
}
