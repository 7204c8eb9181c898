/*
 * Draws a turn countdown on two filled images. OnTurn starts a run of the given length; each
 * frame, imgPanelEmpty's fill then grows from 0 to 1 while imgBorder's shrinks from 1 to 0.
 * OnEndTurn and Clear stop counting and empty both fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class HubTimer : MonoBehaviour
{
    public Image imgPanelEmpty;
    public Image imgBorder;

    float totalTime;
    float time;
    bool isCounting;

    [ContextMenu("test")]
    void test()
    {
        OnTurn(5f);
    }

    public void OnTurn(float time)
    {
        this.time = 0;
        totalTime = time;
        isCounting = true;
        imgPanelEmpty.fillAmount = 0;
        imgBorder.fillAmount = 1;
    }

    public void OnEndTurn()
    {
        isCounting = false;
        imgPanelEmpty.fillAmount = 0;
        imgBorder.fillAmount = 0;
    }


    void Update () {
        OnCounting();
	}

    void OnCounting()
    {
        // The test runs before the step, so the last frame can push percent just past 1.
        if(isCounting && time <= totalTime)
        { 
            time += Time.deltaTime;
            float percent = time / totalTime;
            imgPanelEmpty.fillAmount = percent;
            imgBorder.fillAmount = (1 - percent);
        }
    }

    public void Clear()
    {
        isCounting = false;
        imgPanelEmpty.fillAmount = 0;
        imgBorder.fillAmount = 0;
    }
}
