/// <summary>
/// Chest kinds as stored in the Type field of the chest data; CHEST_1 is the time chest.
/// </summary>
public enum ChestType
{
    PLAY_MATCH = 1,
    PLAY_WIN = 2,
    LOG_IN = 3,
    CHEST_1 = 4,
    CHEST_3 = 5
}
