/// <summary>
/// Serializable player record adding an id and level to the inherited opponent fields; the full
/// constructor delegates to Init, which can also overwrite an existing instance.
/// </summary>
[System.Serializable]
public class UserInfo : AIInfo
{

    public int id;
    public int level;

    public UserInfo()
    {

    }

    public UserInfo(int id, string name, string avatarUrl, long money, int level, int totalMatch)
    {
        Init(id, name, avatarUrl, money, level, totalMatch);
    }

    public void Init(int id, string name, string avatarUrl, long money, int level, int totalMatch)
    {
        this.id = id;
        this.name = name;
        this.avatarUrl = avatarUrl;
        this.money = money;
        this.level = level;
        this.totalMatch = totalMatch;
    }

}
