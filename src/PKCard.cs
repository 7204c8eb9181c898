/*
 * Card split into rank num and suit with PK's encoding id = num * 4 + suit, so 49 is num 12, suit
 * 1.
 */
using UnityEngine;

public class PKCard
{
    public PKCard() { }
    public PKCard(int num, int suit)
    {
        this.num = num;
        this.suit = suit;
    }
    public PKCard(int value)
    {
        num = value / 4;
        suit = value % 4;
    }

    public int getValue()
    {
        return num * 4 + suit;
    }

    public void setValue(int value)
    {
        num = value / 4;
        suit = value % 4;
    }

    public int num;
    public int suit;
}
