/*
 * Measures the seconds the user spends on one picture in Normal mode and logs them as a mini
 * session event. Opening a picture starts counting. Closing it or pausing the app stops counting
 * and tries to report, and resuming restarts counting for the last open picture. The picture ID
 * and seconds are stored in DeviceData, so a session cut short by the app being killed is reported
 * by the next Init. A coroutine adds one to the counter each second, but only while counting is
 * on.
 */
using System.Collections;
using SelbeDor;
using UnityEngine;

public class MiniSessionReporter : MonoBehaviour
{
    private bool isCounting;
    private string lastPictureID;
    private GameMode lastGameMode;

    public void Init()
    {
        // Reports any session left over from a previous run before counting begins.
        TryReportSession();
        StartCoroutine(CountingCor());
    }

    private void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            StopCounting();
        }
        else if (lastPictureID != null)
        {
            // lastPictureID is null after OnPictureClosed, so resuming with no picture open does
            // not restart counting.
            StartCounting(lastPictureID, lastGameMode);
        }
    }

    public void OnPictureOpened(string pictureID, GameMode gameMode)
    {
        lastPictureID = pictureID;
        lastGameMode = gameMode;
        StartCounting(pictureID, gameMode);
    }

    public void OnPictureClosed()
    {
        lastPictureID = null;
        StopCounting();
    }

    private void StartCounting(string pictureID, GameMode gameMode)
    {
        // Other game modes leave isCounting unchanged and record no picture.
        if (gameMode == GameMode.Normal)
        {
            DeviceData.MiniSessionPictureID = pictureID;
            isCounting = true;
        }
    }
    
    private void StopCounting()
    {
        isCounting = false;
        TryReportSession();
    }

    private IEnumerator CountingCor()
    {
        while (true)
        {
            // Counting is sampled once per second, so a session shorter than a tick may log
            // nothing.
            yield return new WaitForSeconds(1);
            
            if (isCounting)
            {
                DeviceData.SecondsSpendInMiniSession++;
            }
        }
    }

    private void TryReportSession()
    {
        string pictureID = DeviceData.MiniSessionPictureID;
        int secondsSpent = DeviceData.SecondsSpendInMiniSession;

        if (!string.IsNullOrEmpty(pictureID) && secondsSpent > 0)
        {
            // Cleared before logging so the same session cannot be reported twice.
            DeviceData.MiniSessionPictureID = null;
            DeviceData.SecondsSpendInMiniSession = 0;
            
            PlayerInfo.MiniSession.LogEvent(pictureID, secondsSpent);
        }
    }
}
