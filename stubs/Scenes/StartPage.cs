// Stand-in for the engine's scene file of the start page (scene 0): built in code, blank placeholder art.
// Each part of the page is built in its own file (StartPage.<Part>.cs); references between parts are made in Wire steps.

public static partial class StartPage
{
    public static void Build()
    {
        var b = new SceneBuild();
        Common.Build(b);
        Menu(b);
        Lobby(b);
        b.Finish();
    }

    static partial void Menu(SceneBuild b);
    static partial void Lobby(SceneBuild b);
}
