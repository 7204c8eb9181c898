/*
 * Shows the shared board cards, creating one CardCommunity per new card id under trans and keeping
 * each in a dictionary keyed by id. Since known ids are skipped, OnOpenCard can be given the whole
 * board each round and only adds the new cards; OnHighLight and Clear work through the same
 * dictionary.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PKCommunityCard : MonoBehaviour
{
    public Transform trans;
    public CardCommunity card;
    public Dictionary<int, CardCommunity> cards;

    // Use this for initialization
    void Start()
    {
        cards = new Dictionary<int, CardCommunity>();
    }

    public void OnOpenCard(List<int> cardsCommunity)
    {
        foreach (var id in cardsCommunity)
        {
            if (!cards.ContainsKey(id))
            {
                CardCommunity card = Instantiate(this.card, trans);
                if (card != null)
                {
                    card.transform.localScale = Vector3.zero;
                    // Grows from zero over 0.3 s after a 0.2 s delay and sets the card face only
                    // once fully grown.
                    card.transform.DOScale(1, 0.3f).OnComplete(() =>
                    {
                        card.ParseData(id);
                    }).SetDelay(0.2f);

                    cards.Add(id, card);
                }
            }
        }
    }

    public void OnHighLight(List<int> cards)
    {
        foreach (var t in cards)
        {
            if (this.cards.ContainsKey(t))
            {
                this.cards[t].OnHighLight();
            }
        }
    }

    public void Clear()
    {
        foreach (var t in cards.Values)
        {
            Destroy(t.gameObject);
        }
        cards.Clear();
    }
}
