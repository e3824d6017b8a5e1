public static partial class Scenes
{
    /// <summary>The splash scene (placeholder until it is built).</summary>
    public static void Splash() { }

    /// <summary>The main menu scene (placeholder until it is built).</summary>
    public static void Menu() { }

    /// <summary>The gallery scene (placeholder until it is built).</summary>
    public static void Gallery() { }
}
