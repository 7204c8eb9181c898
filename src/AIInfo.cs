/// <summary>
/// Holds an AI opponent's name, avatar string, money and match count; the argument constructor and
/// Init both set all four fields, with totalMatch defaulting to 0.
/// </summary>
public class AIInfo
{
    public string name;
    public string avatarUrl;
    public long money;
    public int totalMatch;

    public AIInfo() { }

    public AIInfo(string name, string avatarUrl, long money, int totalMatch = 0)
    {
        Init(name, avatarUrl, money, totalMatch);
    }

    public void Init(string name, string avatarUrl, long money, int totalMatch = 0)
    {
        this.name = name;
        this.avatarUrl = avatarUrl;
        this.money = money;
        this.totalMatch = totalMatch;
    }
}
