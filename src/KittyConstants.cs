/*
 * Shared PlayerPrefs keys, key prefixes that get an item index appended, the points value of a
 * video reward, and a game id string.
 */
using UnityEngine;

public class KittyConstants
{
    public static string POINTS_SAVE = "kitty_consts_total_points";
    public static string ACTIVE_SKIN = "kitty_consts_active_skin";
    /// <summary>
    /// Prefixes take an index appended; MFurnitureManager stores item 3 under the props prefix
    /// followed by 3.
    /// </summary>
    public static string CAT_UNLOCK_KEY = "cat_unlock_key_";
    public static string PROPS_UNLOCK_KEY = "props_unlock_key_";

    public static int VIDEO_REWARD_VALUE = 150;

    public static string CAT_HAPPINESS = "cat_happiness_key";
    public static string CAT_HUNGER = "cat_hunger_key";
    public static string CAT_ENERGY = "cat_energy_key";

    public static string GAME_ID = "com.pelvarex.mypetfriend";
}
