using UnityEngine;

public static class Program
{
    public static int Main()
    {
        Scenes.Register();
        return 0;
    }
}
