/*
 * A pot of chips with the players staked in it and, once settled, its winners. checkWinPlayer
 * reads a rank-ordered list such as PKGroup.sort leaves, and removePlayer drops a player from the
 * stake list.
 */
using System.Collections.Generic;

public class PKPot
{
    public PKPot()
    {
        money = 0;
        userInPots = new List<PKPlayer>();
        winPlayers = new List<PKPlayer>();
    }
    private List<PKPlayer> userInPots;
    private long money;
    private List<PKPlayer> winPlayers;
    public List<PKPlayer> getUserInPots()
    {
        return userInPots;
    }
    /// <summary>
    /// Keeps the caller's list object, so changes from either side, including removePlayer, are
    /// shared.
    /// </summary>
    public void setUserInPots(List<PKPlayer> userInPots)
    {
        this.userInPots = userInPots;
    }
    public long getMoney()
    {
        return money;
    }
    public void setMoney(long money)
    {
        this.money = money;
    }
    public void addWinPlayer(PKPlayer player)
    {
        winPlayers.Add(player);

    }
    public List<PKPlayer> getWinPlayers()
    {
        return winPlayers;
    }
    /// <summary>
    /// playerInGroup must be sorted by rank; the best player in this pot and everyone in this pot
    /// tied with them are added as winners.
    /// </summary>
    public bool checkWinPlayer(List<PKPlayer> playerInGroup)
    {
        // With ranks A 0, B 0, C 1 and only B and C in the pot, A is skipped, B wins and C ends
        // the tie scan. Tied players outside the pot are passed over, and each call adds to
        // winPlayers without clearing it.
        for (int i = 0; i < playerInGroup.Count; i++)
        {
            PKPlayer player = playerInGroup[i];
            if (userInPots.Contains(player))
            {
                addWinPlayer(player);
                for (int j = i + 1; j < playerInGroup.Count; j++)
                {
                    PKPlayer p = playerInGroup[j];
                    if (p.rank == player.rank)
                    {
                        if (userInPots.Contains(p))
                        {
                            addWinPlayer(p);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes the exact object first, then any remaining entry with the same id, so another object
    /// for that player or a repeated entry also goes.
    /// </summary>
    public void removePlayer(PKPlayer turnPlayer)
    {
        if (userInPots != null && userInPots.Count > 0)
        {
            userInPots.Remove(turnPlayer);

            for (int i = 0; i < userInPots.Count;)
            {
                int id = userInPots[i].id;
                if (id.Equals(turnPlayer.id))
                {
                    userInPots.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }
    }
}
