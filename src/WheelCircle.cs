/*
 * Spins a wheel of totalItem equal sectors and stops it on targetIndex. Init resets the rotation
 * and speed and enters INIT. Each Update then runs a three-phase slowdown: the speed falls from
 * 1000 to 200 degrees a second, then to 150, then to a floor of 50. At 50 the wheel snaps to the
 * target angle once it comes within 5 degrees of it. STOPPED calls finishCallback once and halts
 * further updates until Init runs again.
 */
using UnityEngine;

public class WheelCircle : MonoBehaviour
{
    public int totalItem;
    public int targetIndex;
    float angleItem;
    public float angleIndex;
    public enum CircleState
    {
        INIT = 0,
        SLOWDOWN = 1,
        POINT_TARGET = 2,
        STOPPED = 3
    }

    public CircleState state = CircleState.STOPPED;

    /// <summary>
    /// Starts true with state STOPPED, so before any Init the first Update only clears it.
    /// </summary>
    bool isPlaying = true;
    float time;

    public delegate void OnStartSpin();
    public delegate void OnFinishSpin();

    public OnStartSpin startCallback;
    public OnFinishSpin finishCallback;

    void Awake()
    {
    }

    [ContextMenu("spin")]
    public void Init()
    {
        angleItem = 360f / totalItem;
        // The target angle is index times sector size: with 8 items and targetIndex 3, sectors are
        // 45 degrees and the wheel stops at 135.
        angleIndex = targetIndex * angleItem;
        transform.localEulerAngles = Vector3.zero;
        // Speed and deceleration are reset here as well as at their declaration, so every spin
        // starts at 1000.
        v = 1000;
        a = -1;
        time = 0;
        state = CircleState.INIT;
        isPlaying = true;
    }

    public void Init(OnStartSpin startCallback , OnFinishSpin finishCallback)
    {
        Init();
        this.startCallback = startCallback;
        this.finishCallback = finishCallback;
    }

    float v = 1000;
    float a = -1;
    const float framesPerSecond = 50f;

    private void Update()
    {
        OnPlaying();
    }

    public void OnPlaying()
    {
        if (isPlaying)
        {
            switch (state)
            {
                case CircleState.INIT:
                    {
                        // startCallback fires once, on the spin's first frame, while time is 0.
                        if (startCallback != null && time == 0)
                        {
                            startCallback();
                        }
                        time += Time.deltaTime;
                        // time keeps growing, so the speed drops faster as the spin goes on. The
                        // rates are per frame at 50 frames a second, scaled by the frame's length.
                        v += a * time * Time.deltaTime * framesPerSecond;
                        // At 50 frames a second the first frame lowers v by 1 * 0.02 * 0.02 * 50 =
                        // 0.02. Resetting time on each phase change makes the next phase's
                        // slowdown start small again.
                        if (v <= 200)
                        {
                            v = 200;
                            time = 0;
                            state = CircleState.SLOWDOWN;
                        }
                        float rotateZ = transform.localEulerAngles.z + v * Time.deltaTime;
                        transform.localEulerAngles = new Vector3(0, 0, rotateZ);
                    }
                    break;

                case CircleState.SLOWDOWN:
                    {
                        time += Time.deltaTime;
                        // Deceleration is a / 1.5, two thirds of the first phase's rate.
                        v += (a / 1.5f) * time * Time.deltaTime * framesPerSecond;
                        if (v <= 150)
                        {
                            v = 150;
                            time = 0;
                            state = CircleState.POINT_TARGET;
                        }
                        float rotateZ = transform.localEulerAngles.z + v * Time.deltaTime;
                        transform.localEulerAngles = new Vector3(0, 0, rotateZ);
                    }
                    break;

                case CircleState.POINT_TARGET:
                    {
                        time += Time.deltaTime;
                        // Deceleration halves to a / 2, and the speed is then held at 50 until the
                        // target is reached.
                        v += (a / 2f) * time * Time.deltaTime * framesPerSecond;
                        if (v <= 50)
                        {
                            v = 50;
                        }
                        float rotateZ = transform.localEulerAngles.z + v * Time.deltaTime;
                        transform.localEulerAngles = new Vector3(0, 0, rotateZ);

                        // Compares absolute angles within 5 degrees: with angleIndex 135 and
                        // rotateZ 132 the wheel snaps to 135 and stops.
                        if (v <= 50 && Mathf.Abs((Mathf.Abs(angleIndex) - Mathf.Abs(rotateZ))) < 5)
                        {
                            transform.localEulerAngles = new Vector3(0, 0, angleIndex);
                            state = CircleState.STOPPED;
                        }
                    }
                    break;

                case CircleState.STOPPED:
                    // Runs once, since isPlaying is cleared right after.
                    if (finishCallback != null)
                    {
                        finishCallback();
                    }

                    isPlaying = false;
                    break;
            }
        }
    }
}
