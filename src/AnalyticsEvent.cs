/// <summary>
/// Holds analytics event names as string constants, reached through the type since the class is
/// abstract and has no instance members.
/// </summary>
public abstract class AnalyticsEvent
{
    /// <summary>
    /// The sector constants run from 1 to 15, each value following the pattern sector_N_reached.
    /// </summary>
    public const string SECTOR_1_REACHED = "sector_1_reached";
    public const string SECTOR_2_REACHED = "sector_2_reached";
    public const string SECTOR_3_REACHED = "sector_3_reached";
    public const string SECTOR_4_REACHED = "sector_4_reached";
    public const string SECTOR_5_REACHED = "sector_5_reached";
    public const string SECTOR_6_REACHED = "sector_6_reached";
    public const string SECTOR_7_REACHED = "sector_7_reached";
    public const string SECTOR_8_REACHED = "sector_8_reached";
    public const string SECTOR_9_REACHED = "sector_9_reached";
    public const string SECTOR_10_REACHED = "sector_10_reached";
    public const string SECTOR_11_REACHED = "sector_11_reached";
    public const string SECTOR_12_REACHED = "sector_12_reached";
    public const string SECTOR_13_REACHED = "sector_13_reached";
    public const string SECTOR_14_REACHED = "sector_14_reached";
    public const string SECTOR_15_REACHED = "sector_15_reached";
    /// <summary>
    /// This value keeps EXTRA in upper case, unlike the other names, so case-sensitive matches must
    /// use it exactly.
    /// </summary>
    public const string SECTOR_EXTRA_REACHED = "sector_EXTRA_reached";
    /// <summary>
    /// Completion events sit apart from the per-sector ones.
    /// </summary>
    public const string GAME_COMPLETED = "game_completed";
    public const string FULL_COMPLETED = "full_completed";
    /// <summary>
    /// The remaining names cover menu actions and continuing play.
    /// </summary>
    public const string MORE_GAMES = "more_games";
    public const string RATE_GAME = "rate_game";
    public const string CONTINUE = "continue";
    public const string TOUCH_CAR = "touch_car";
}
