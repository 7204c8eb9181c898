/*
 * Loading overlay with a five-second timeout: once OnShowLoading arms it, if it is still showing
 * when the time runs out, it sends an error notification and hides itself.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
    public bool isShow;
    float time;
    public void OnShowLoading()
    {
        isShow = true;
        time = 5f;
    }

    void Update()
    {
        if (isShow)
        {
            if (time <= 0)
            {
                isShow = false;
                GameManager.Instance.ShowNotification("Has error occurred");
                this.gameObject.SetActive(false);
            }
            time -= Time.deltaTime;
        }
    }
}
