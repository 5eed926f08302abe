/// <summary>
/// PlayerPrefs keys shared by the scripts
/// </summary>
public static class PrefKeys
{
    /// <summary>
    /// TutorialManager reads this with default 0, so an empty store means the tutorial shows.
    /// HideSecondInstruction writes 1, after which the tutorial object disables itself in Start.
    /// </summary>
    public const string Tutorial = "Tutorial";
    /// <summary>
    /// NoOfDeaths, FourPlayerModePlayed, NoOfGamesWon and WinsInTwoPlayerMode are read as counts by
    /// GPGDemo's unlock check, with 0 when unset.
    /// </summary>
    public const string NoOfDeaths = "NoOfDeaths";
    public const string NumberOfRounds = "NumberOfRounds";
    /// <summary>
    /// Followed by the co-op slot digit, 0 to 3.
    /// </summary>
    public const string PlayerTracker = "PlayerTracker";
    public const string IsBotPref = "IsBotPref";
    public const string PlayerOneSkin = "PlayerOneSkin";
    public const string PlayerTwoSkin = "PlayerTwoSkin";
    public const string FourPlayerModePlayed = "FourPlayerModePlayed";
    public const string NoOfGamesWon = "NoOfGamesWon";
    public const string WinsInTwoPlayerMode = "WinsInTwoPlayerMode";
    public const string RoundTracker = "RoundTracker";
    public const string BestScore = "BestScore";
    public const string SoundTracker = "SoundTracker";
    public const string BotResponseTime = "BotResponseTime";
}
