using System.Globalization;

public static class UIHelper
{
    /// <summary>
    /// The amount with thousands separators, e.g. 2000000 gives "2,000,000".
    /// </summary>
    public static string ParseMoney(long money)
    {
        return money.ToString("N0", CultureInfo.InvariantCulture);
    }
}
