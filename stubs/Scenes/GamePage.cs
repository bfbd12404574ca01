// Stand-in for the engine's scene file of the game page (scene 1): built in code, blank placeholder art.
// Each part of the page is built in its own file (GamePage.<Part>.cs); references between parts are made in Wire steps.

public static partial class GamePage
{
    public static void Build()
    {
        var b = new SceneBuild();
        Common.Build(b);
        Economy(b);
        Castle(b);
        Enemies(b);
        Minigames(b);
        Network(b);
        b.Finish();
    }

    static partial void Economy(SceneBuild b);
    static partial void Castle(SceneBuild b);
    static partial void Enemies(SceneBuild b);
    static partial void Minigames(SceneBuild b);
    static partial void Network(SceneBuild b);
}
