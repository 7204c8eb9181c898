/*
 * Groups players whose hands are ranked together, tagged with groupValue. sort orders them best
 * first with PK.comparePokerGroup on bestCardHands and gives tied hands a shared rank.
 */
using System.Collections.Generic;
using UnityEngine;

public class PKGroup
{
    public PKGroup(int groupValue)
    {
        this.groupValue = groupValue;
        this.players.Clear();
    }

    public int getGroupValue()
    {
        return groupValue;
    }

    public void setGroupValue(int groupValue)
    {
        this.groupValue = groupValue;
    }

    public List<PKPlayer> getPlayers()
    {
        return players;
    }

    public void addPlayers(PKPlayer player)
    {
        players.Add(player);
    }

    public void sort()
    {
        List<PKPlayer> sorted = new List<PKPlayer>(players);
        for (int i = 0; i < sorted.Count - 1; i++)
        {
            for (int j = i + 1; j < sorted.Count; j++)
            {
                if (PK.comparePokerGroup(sorted[i].bestCardHands, sorted[j].bestCardHands) < 0)
                {
                    var tmp = sorted[i];
                    sorted[i] = sorted[j];
                    sorted[j] = tmp;
                }
            }
        }
        // Dense ranking over neighbours: equal hands share a rank, and each strictly worse hand
        // gets the next one, so A > B = C > D gives 0, 1, 1, 2. No -1 case arises, because the
        // list is already descending.
        int count = 0;
        for (int i = 0; i < sorted.Count - 1; i++)
        {
            int compare = PK.comparePokerGroup(sorted[i].bestCardHands, sorted[i + 1].bestCardHands);
            switch (compare)
            {
                case 0:
                    sorted[i].rank = count;
                    sorted[i + 1].rank = count;
                    break;
                case 1:
                    sorted[i].rank = count;
                    sorted[i + 1].rank = count + 1;
                    count++;
                    break;
            }
        }
        // Refills the same list object, so references held from getPlayers() see the new order.
        players.Clear();
        players.AddRange(sorted);
    }

    public void onNewGame()
    {
        this.players.Clear();
    }

    public int groupValue;
    public List<PKPlayer> players = new List<PKPlayer>();
}
