// Stand-in for the engine's scene files: the objects both scenes hold (the game's singletons, kept across scene loads;
// a second copy destroys itself on waking, as in the scenes).

public static class Common
{
    public static void Build(SceneBuild b)
    {
    }
}
