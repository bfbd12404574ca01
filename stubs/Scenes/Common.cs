// Stand-in for the engine's scene files: the objects both scenes hold (the game's singletons, kept across scene loads;
// a second copy destroys itself on waking, as in the scenes).
using System.Collections.Generic;
using UnityEngine;

public static class Common
{
    public static void Build(SceneBuild b)
    {
        b.Root("GameInformation").AddComponent<GameInformation>();
        b.Root("AvatarInformation").AddComponent<AvatarInformation>();
        b.Root("ExtraSaves").AddComponent<ExtraSaves>();
        b.Root("PlayerLevel").AddComponent<PlayerLevel>();
        b.Root("CurrencyConverter").AddComponent<CurrencyConverter>();
        var score = b.Root("ScoreManager").AddComponent<ScoreManagerMy>();
        // By the callers' indices: 0-3 pickaxes (basic, advanced, ultimate, golden), 4-7 castle levels 1, 2, 3, 5, 8 first pump,
        // 9-12 auto miners (small, medium, diamond, UFM), 13 launches, 14 ads, 15 castle level 12, 16 back on the game page,
        // 17-19 minions sent, 20-22 minions defeated, 23-25 stars, 26-28 multiplayer stars, 29 nuke, 30-33 levels 1, 10, 20, 40.
        score.achievements = new List<string> {
            GPGSIDs.achievement_got_tools, GPGSIDs.achievement_got_better_tools, GPGSIDs.achievement_playing_with_fire,
            GPGSIDs.achievement_now_youre_golden, GPGSIDs.achievement_foundation, GPGSIDs.achievement_getting_there,
            GPGSIDs.achievement_higher_and_higher, GPGSIDs.achievement_too_high_for_me, GPGSIDs.achievement_whatya_pumpn_,
            GPGSIDs.achievement_what_an_interesting_machine, GPGSIDs.achievement_gaining_new_awesome_upgrades,
            GPGSIDs.achievement_uuuu_shiny, GPGSIDs.achievement_advancing_, GPGSIDs.achievement_true_player,
            GPGSIDs.achievement_advertiser, GPGSIDs.achievement_full_castle, GPGSIDs.achievement_back_from_a_pause,
            GPGSIDs.achievement_sending_minions, GPGSIDs.achievement_sent_a_mob_of_minions, GPGSIDs.achievement_an_army_of_minions,
            GPGSIDs.achievement_defeated_minions, GPGSIDs.achievement_defeated_a_mob, GPGSIDs.achievement_defeated_an_army,
            GPGSIDs.achievement_acquired_10_stars, GPGSIDs.achievement_acquired_20_stars, GPGSIDs.achievement_acquired_50_stars,
            GPGSIDs.achievement_gained_10_multiplayer_stars, GPGSIDs.achievement_acquired_20_multiplayer_stars,
            GPGSIDs.achievement_acquired_50_multiplayer_stars, GPGSIDs.achievement_nuked, GPGSIDs.achievement_leveling_up,
            GPGSIDs.achievement_10_levels, GPGSIDs.achievement_whos_your_friend, GPGSIDs.achievement_youve_seen_it_all };
        score.leaderBoards = new List<string> {
            GPGSIDs.leaderboard_castle_levels_built, GPGSIDs.leaderboard_ufm_defeated, GPGSIDs.leaderboard_taps_on_resources,
            GPGSIDs.leaderboard_minions_defeated, GPGSIDs.leaderboard_challenge_accepted_number_of_multiplayer_opponents_defeated };
        score.minionSprites = SceneBuild.Blanks(4);
    }
}
