/*
 * Grants a limited number of refreshes, refilled every resetTimesDay days, and starts a
 * refreshTimeMinutes cooldown after each one, saving counts and times in PlayerPrefs. Awake runs
 * InitTimes before publishing the instance; RefreshTimes spends a use, and IsRefreshOver and
 * GetCDTime read the in-memory cooldown end it sets.
 */
using UnityEngine;
using System;

public class RefreshMgr : MonoBehaviour {

	public int resetTimesDay;
	public int refreshTimeMinutes;
	int leftTimes;
	public int totalTimes;
	DateTime nextRefreshTime;
	DateTime nextResetTime;

	const string resetTag = "resetTimes";
	const string isResetTag = "isReset";
	const string leftTimesTag = "leftTimes";
	const string nextRefreshTimeTag = "nextRefreshTime";

	static RefreshMgr _instance;

	public static RefreshMgr Instance{
		get{
			return _instance;
		}
	}

	void Awake()
	{
		InitTimes ();
		_instance = this;
	}

	void Update () {
		
	}

	public void InitTimes()
	{
		if (PlayerPrefs.GetInt (isResetTag, 0) == 0) 
		{
			ResetTimes ();
		} 
		else 
		{
			DateTime nextResetTime = DateTime.Parse (PlayerPrefs.GetString (resetTag, DateTime.Now.ToString()));

			// Only the date part is compared, so a reset saved for tomorrow at 18:00 fires at
			// tomorrow's midnight.
			if (DateTime.Now.Date >= nextResetTime.Date) 
			{
				ResetTimes ();
			}
		}
	}

	public int GetLeftRefreshTimes()
	{
		// If no count has been saved yet, the full total is reported.
		return PlayerPrefs.GetInt (leftTimesTag, totalTimes);
	}

	public void ResetTimes()
	{
		leftTimes = totalTimes;
		nextResetTime = DateTime.Now.AddDays (resetTimesDay);
		PlayerPrefs.SetString (resetTag, nextResetTime.ToString());
		PlayerPrefs.SetInt (isResetTag, 1);
		PlayerPrefs.SetInt (leftTimesTag, totalTimes);
	}

	public bool RefreshTimes()
	{
		leftTimes = GetLeftRefreshTimes ();
		if (leftTimes == 0)
			return false;

		leftTimes--;
		PlayerPrefs.SetInt (leftTimesTag, leftTimes);

		nextRefreshTime = DateTime.Now.AddMinutes (refreshTimeMinutes);
		PlayerPrefs.SetString(nextRefreshTimeTag, nextRefreshTime.ToString());

		return true;
	}

	public bool IsRefreshOver()
	{
		// Until RefreshTimes runs in this session, the end time is DateTime.MinValue, so the
		// cooldown counts as over.
		if (DateTime.Compare (DateTime.Now, nextRefreshTime) > 0) 
		{
			return true;
		}
		return false;
	}

	public string GetCDTime()
	{
		TimeSpan ts = nextRefreshTime - DateTime.Now;
		// Whole minutes include the hours: 1 h 15 min left shows "75:00".
		return string.Format ("{0:D2}:{1:D2}", (int)ts.TotalMinutes, ts.Seconds);
	}

}
