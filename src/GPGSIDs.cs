/// <summary>
/// Holds string constants that identify leaderboards and achievements, so other code can refer to
/// each one by a field name instead of repeating a literal. Each field is a compile-time const, so
/// its value is copied into any assembly that uses it, and a changed value reaches that code only
/// after it is rebuilt.
/// </summary>
public static class GPGSIDs {
  /// <summary>
  /// Fields use a leaderboard_ or achievement_ prefix. The class has five leaderboard fields and
  /// thirty-four achievement fields, mixed together in no particular order. All 39 values are
  /// distinct, so each name maps to exactly one identifier; a new entry that repeated a value would
  /// make two names refer to the same item.
  /// </summary>
  public const string leaderboard_minions_defeated = "LEADERBOARD_MINIONS_DEFEATED_ID";
  public const string achievement_defeated_minions = "ACHIEVEMENT_DEFEATED_MINIONS_ID";
  public const string achievement_nuked = "ACHIEVEMENT_NUKED_ID";
  public const string achievement_acquired_50_stars = "ACHIEVEMENT_ACQUIRED_50_STARS_ID";
  public const string achievement_true_player = "ACHIEVEMENT_TRUE_PLAYER_ID";
  public const string achievement_sent_a_mob_of_minions = "ACHIEVEMENT_SENT_A_MOB_OF_MINIONS_ID";
  public const string achievement_youve_seen_it_all = "ACHIEVEMENT_YOUVE_SEEN_IT_ALL_ID";
  public const string achievement_what_an_interesting_machine = "ACHIEVEMENT_WHAT_AN_INTERESTING_MACHINE_ID";
  public const string achievement_whos_your_friend = "ACHIEVEMENT_WHOS_YOUR_FRIEND_ID";
  public const string achievement_full_castle = "ACHIEVEMENT_FULL_CASTLE_ID";
  public const string leaderboard_taps_on_resources = "LEADERBOARD_TAPS_ON_RESOURCES_ID";
  public const string achievement_got_tools = "ACHIEVEMENT_GOT_TOOLS_ID";
  public const string leaderboard_castle_levels_built = "LEADERBOARD_CASTLE_LEVELS_BUILT_ID";
  /// <summary>
  /// The field name ends in an underscore but its value does not, so callers must write the name
  /// exactly as declared.
  /// </summary>
  public const string achievement_advancing_ = "ACHIEVEMENT_ADVANCING_ID";
  public const string achievement_gaining_new_awesome_upgrades = "ACHIEVEMENT_GAINING_NEW_AWESOME_UPGRADES_ID";
  public const string achievement_whatya_pumpn_ = "ACHIEVEMENT_WHATYA_PUMPN_ID";
  public const string achievement_playing_with_fire = "ACHIEVEMENT_PLAYING_WITH_FIRE_ID";
  public const string achievement_uuuu_shiny = "ACHIEVEMENT_UUUU_SHINY_ID";
  public const string achievement_sending_minions = "ACHIEVEMENT_SENDING_MINIONS_ID";
  public const string achievement_defeated_a_mob = "ACHIEVEMENT_DEFEATED_A_MOB_ID";
  public const string achievement_defeated_an_army = "ACHIEVEMENT_DEFEATED_AN_ARMY_ID";
  public const string achievement_an_army_of_minions = "ACHIEVEMENT_AN_ARMY_OF_MINIONS_ID";
  public const string achievement_advertiser = "ACHIEVEMENT_ADVERTISER_ID";
  /// <summary>
  /// The value is much shorter than this field name and leaves out its final words, so neither the
  /// name nor the value can be rebuilt from the other.
  /// </summary>
  public const string leaderboard_challenge_accepted_number_of_multiplayer_opponents_defeated = "LEADERBOARD_CHALLENGE_ACCEPTED_ID";
  public const string achievement_foundation = "ACHIEVEMENT_FOUNDATION_ID";
  public const string achievement_now_youre_golden = "ACHIEVEMENT_NOW_YOURE_GOLDEN_ID";
  public const string achievement_back_from_a_pause = "ACHIEVEMENT_BACK_FROM_A_PAUSE_ID";
  public const string achievement_gained_10_multiplayer_stars = "ACHIEVEMENT_GAINED_10_MULTIPLAYER_STARS_ID";
  public const string achievement_acquired_50_multiplayer_stars = "ACHIEVEMENT_ACQUIRED_50_MULTIPLAYER_STARS_ID";
  public const string achievement_acquired_20_stars = "ACHIEVEMENT_ACQUIRED_20_STARS_ID";
  public const string achievement_acquired_20_multiplayer_stars = "ACHIEVEMENT_ACQUIRED_20_MULTIPLAYER_STARS_ID";
  public const string achievement_getting_there = "ACHIEVEMENT_GETTING_THERE_ID";
  public const string achievement_higher_and_higher = "ACHIEVEMENT_HIGHER_AND_HIGHER_ID";
  public const string achievement_10_levels = "ACHIEVEMENT_10_LEVELS_ID";
  public const string achievement_leveling_up = "ACHIEVEMENT_LEVELING_UP_ID";
  public const string achievement_too_high_for_me = "ACHIEVEMENT_TOO_HIGH_FOR_ME_ID";
  public const string achievement_acquired_10_stars = "ACHIEVEMENT_ACQUIRED_10_STARS_ID";
  public const string achievement_got_better_tools = "ACHIEVEMENT_GOT_BETTER_TOOLS_ID";
  /// <summary>
  /// This leaderboard field is the last entry in the class, after the achievements, which again
  /// shows the list is not grouped by kind.
  /// </summary>
  public const string leaderboard_ufm_defeated = "LEADERBOARD_UFM_DEFEATED_ID";
}
