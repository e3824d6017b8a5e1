// Stand-in for the Persian UI-text plug-in (not its maker's code): converts text for a UI Text, handing the work to Fa.
public static class TextFarsi
{
    public static string Convert(string text, UnityEngine.UI.Text target)
    {
        return Fa.faConvert(text);
    }
}
