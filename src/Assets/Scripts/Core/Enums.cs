public static class Enums
{
    // names are used as tags, Default means "not set"
    public enum EnemyTargetType
    {
        Player,
        Escort,
        Default,
    }
}
