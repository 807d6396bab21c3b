/*
 * Decides when ads may show again by setting GameData.IsDisplayAds after 900 seconds. At Start,
 * the wall-clock time since the saved ADsTime is checked, so time spent with the app closed counts
 * toward the first check. After that, Update measures only game time since start_time, and
 * SetRecoveryTime restarts the wait.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerManager : MonoBehaviour
{
    float second;
    float start_time;
    float RECOVERY_TIME = 900;
    bool isCalculate;

	// Use this for initialization
	void Start ()
    {
        start_time = Time.time;
        CalculateRocoveryTime();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(!isCalculate)
        {
            return;
        }

        // A value of -1 marks the wait as finished, and counting stays stopped until
        // SetRecoveryTime sets second back to 0.
        if(second != -1)
        {
            // This replaces the value computed from ADsTime with the time since start_time.
            second = Time.time - start_time;

            // For example, 900.5 seconds after start_time the flag is set and counting stops.
            if(RECOVERY_TIME < second)
            {
                GameData.Instance.IsDisplayAds = true;
                second = -1;
            }
        }
	}

    public void SetRecoveryTime()
    {
        start_time = Time.time;
        second = Time.time - start_time;
    }

    private void CalculateRocoveryTime()
    {
        second = (float)(System.DateTime.Now - GameData.Instance.ADsTime).TotalSeconds;
        if(RECOVERY_TIME < second)
        {
            GameData.Instance.IsDisplayAds = true;
            second = -1;
        }
        // Update ignores the timer until this first check has run.
        isCalculate = true;
    }
}
