/*
 * Turn countdown. OnTurn starts it, and each frame Update adds elapsed time, raising
 * imgPanelEmpty's fill from 0 to 1 while imgBorder's falls from 1 to 0. OnEndTurn or Clear stop it
 * and empty both fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class PKTimer : MonoBehaviour
{
    public Image imgPanelEmpty;
    public Image imgBorder;
    private float totalTime;
    private float time;
    private bool isCounting;
    /// <summary>
    /// Inspector menu entry that starts a 5-second turn.
    /// </summary>
    [ContextMenu("test")]
    void test()
    {
        OnTurn(5);
    }
    public void OnTurn(float time)
    {
        this.time = 0;
        this.totalTime = time;

        isCounting = true;
        imgPanelEmpty.fillAmount = 0;
        imgBorder.fillAmount = 1;
    }

    public void OnEndTurn()
    {
        this.isCounting = false;
        imgPanelEmpty.fillAmount = 0;
        imgBorder.fillAmount = 0;
    }
    void Update()
    {
        OnCounting();
    }

    private void OnCounting()
    {
        if (isCounting)
        {
            // Stops advancing once time passes totalTime. With totalTime 5, after 2 seconds f is
            // 0.4, giving fills of 0.4 and 0.6.
            if (time <= totalTime)
            {
                this.time += Time.deltaTime;
                float f = time / totalTime;
                imgPanelEmpty.fillAmount = f;
                imgBorder.fillAmount = 1 - f;
            }
        }
    }

    public void Clear()
    {
        this.isCounting = false;
        imgPanelEmpty.fillAmount = 0;
        imgBorder.fillAmount =0;
    }
}
