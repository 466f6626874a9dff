/*
 * Wraps EasyMobile game services for login, a money leaderboard and achievements. Authenticate
 * starts initialization. A successful login starts two coroutines, one reporting the money score
 * every 60 seconds and one sending one queued achievement every 3 seconds, and it notifies the
 * cloud saver. Achievements are queued even before login, so IDs reported early are sent once the
 * services are ready.
 */
using System.Collections;
using System.Collections.Generic;
using EasyMobile;
using UnityEngine;

public class SocialPlatforms : MonoBehaviour
{
    public static SocialPlatforms Instance;

    /// <summary>
    /// First in, first out; ReportAchievementsCoroutine removes one ID at most every 3 seconds.
    /// </summary>
    private readonly Queue<string> _achievementsToReport = new Queue<string>();

    public bool IsInitialized
    {
        get { return GameServices.IsInitialized(); }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        // The handlers are attached only while the component is enabled.
        GameServices.UserLoginSucceeded += OnUserLoginSucceeded;
        GameServices.UserLoginFailed += OnUserLoginFailed;
    }

    private void OnDisable()
    {
        GameServices.UserLoginSucceeded -= OnUserLoginSucceeded;
        GameServices.UserLoginFailed -= OnUserLoginFailed;
    }

    private void OnUserLoginSucceeded()
    {
        // Each successful login starts another pair of these coroutines.
        StartCoroutine(ReportScoreCoroutine());
        StartCoroutine(ReportAchievementsCoroutine());

        CloudSaver.Instance.AuthenticatedCallback();
    }

    private void OnUserLoginFailed()
    {
    }

    public void Authenticate()
    {
        GameServices.Init();
    }

    public void ReportScore()
    {
        if (!IsInitialized)
        {
            return;
        }

        // Casting to long drops the fractional part of the money value.
        GameServices.ReportScore((long)StatsManager.Instance.money, "leaderboard_money", null);
    }

    public void ReportAchievement(string id)
    {
        // The ID is queued before the check, so it is kept while the services are not initialized.
        _achievementsToReport.Enqueue(id);

        if (!IsInitialized)
        {
            return;
        }

        Debug.Log("Report achievement: " + id);
    }

    public void ShowLeaderBoardUI()
    {
        if (!IsInitialized)
        {
            return;
        }

        // Sends the current score first, so the leaderboard includes it.
        ReportScore();
        GameServices.ShowLeaderboardUI();
    }

    public void ShowAchivementsUI()
    {
        if (!IsInitialized)
        {
            return;
        }

        GameServices.ShowAchievementsUI();
    }

    private IEnumerator ReportAchievementsCoroutine()
    {
        var wait = new WaitForSeconds(3f);

        while (true)
        {
            yield return wait;

            // While the services are not initialized, the queue is left untouched and checked
            // again after the next wait.
            if (!IsInitialized) continue;

            if (_achievementsToReport.Count <= 0)
            {
                continue;
            }

            var id = _achievementsToReport.Dequeue();
            // A progress of 100 reports the achievement as fully complete.
            GameServices.ReportAchievementProgress(id, 100, null);
            Debug.Log("Achievement " + id + " reported");
        }
    }

    private IEnumerator ReportScoreCoroutine()
    {
        var wait = new WaitForSeconds(60f);

        while (true)
        {
            yield return wait;

            ReportScore();
        }
    }
}
