using UnityEngine;



// This script contains all the constant values of the game
public static class CConstans {
    // ____________________________________________________________ POWER UP PRICES _____________________________________________________

    // This is the default price of each power up
    public static int _powerUp0Price = 20;
    public static int _powerUp1Price = 20;
    public static int _powerUp2Price = 20;

    // This is the cost of each power up until its last level. This cost are the total for each level.
    public static int[] _powerUp0UpgradePrice = { 100, 300, 800, 1000 };
    /// <summary>
    /// The coin and gem tables line up by index, one entry per upgrade level.
    /// </summary>
    public static int[] _powerUp0UpgradePriceGems = { 5, 10, 20, 35 };
    /// <summary>
    /// Only power-ups 0 and 1 have upgrade tables in this class.
    /// </summary>
    public static int[] _powerUp1UpgradePrice = { 100, 300, 800, 1000 };
    public static int[] _powerUp1UpgradePriceGems = { 5, 10, 20, 35 };

    // ________________________________________________________ OTHER PRICES ____________________________________________________

    // This is the cost of each lifes that are gained by coins
    public static int[] _heartsUpgradePrice = { 100, 300, 600, 900, 1200, 1500, 1800, 2100, 2400, 2700 };
    /// <summary>
    /// Both heart tables have ten entries, and reading past index 9 throws.
    /// </summary>
    public static int[] _heartsUpgradePriceGems = { 5, 10, 15, 30, 45, 60, 100, 130, 160, 190 };

    // _______________________________________________ GAME VERSIONS _________________________________________________

    // This is the latest version of the game
    public static float _versionNumber = 0.0002f;

    // These are the previous versions of the game
    public static float _previousVersionNumber = 0.0001f;
} // CConstans
