/*
 * Wraps Google Play Games leaderboard and achievement calls, doing real work only on Android. Init
 * subscribes to plugin events and starts the connection. A connected player triggers loadPlayer,
 * and a successful player_loaded result sets googlePlayReady, which score and achievement
 * reporting require. Achievement sync takes two steps: ReportGameCenterAchievements requests the
 * server list, then OnAchivmentsLoaded pushes the difference between local and server progress.
 * OnDestroy unsubscribes the long-lived listeners.
 */
using UnityEngine;
using System.Collections.Generic;

public class GooglePlayGames : MonoBehaviour
{
	public static GooglePlayGames instance;

	/// <summary>
	/// Filled when achievements load; here it only shows that a load has succeeded.
	/// </summary>
	private Dictionary<string, GPAchievement> m_achievementsArray;
	
	private bool DebuggingMode = false;
	/// <summary>
	/// Set when a sync is requested and cleared after the loaded handler runs it. A failed load
	/// leaves it set.
	/// </summary>
	private bool waitingToReportAchievements = false;
	/// <summary>
	/// True only after the player's info loads successfully, which comes later than the connected
	/// state that IsUserAuthenticated checks.
	/// </summary>
	private bool googlePlayReady = false;
    
    /// <summary>
    /// Holds the player's name, an error message or the disconnected text.
    /// </summary>
    private string playerLabel = "Player disconnected";


	void Awake()
	{
		// If instance is already set, the object is destroyed at once. Otherwise it survives scene
		// loads, is recorded in instance and is initialised.
		if(instance)
		{
			DestroyImmediate(gameObject); 
		} 
		else
		{
			DontDestroyOnLoad(gameObject);     
			instance = this;      
			Init();         
		}
	}

	public void Init()
	{
		
		
		if (DebuggingMode)
		{
			Debug.Log("Google Play Games: init begin");
		}
		
		if(Application.platform == RuntimePlatform.Android)
        {
            // Reset here and set again only by a successful player_loaded event.
            googlePlayReady = false;
            
            GooglePlayConnection.instance.addEventListener("player_connected", OnPlayerConnected);
            GooglePlayConnection.instance.addEventListener("player_disconnected", OnPlayerDisconnected);
            
            // when ever user succesfully completed achievment task, this event will be dispatched
            GooglePlayManager.instance.addEventListener ("achievement_updated",    OnAchivmentUpdated);
            
            // When player info class is loaded, this event will be dispatched
            GooglePlayManager.instance.addEventListener ("player_loaded", OnPlayerInfoLoaded);
            
            // this event will be dispatched on score submit
            GooglePlayManager.instance.addEventListener ("score_submited", OnScoreSubmited);
            
            // If player alrady connected before game starts, we will just report connection result
            if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
            {
                OnPlayerConnected();
            }
            
            GooglePlayConnection.instance.start(5);
            
			if (DebuggingMode)
			{
				Debug.Log("Google Play Games: init ended");
			}
		}
	}
	

	public void ShowLeaderboardUI(int nivel)
	{
		if (DebuggingMode)
		{
			Debug.Log("Google Play Games: Show leaderboard");
		}

		if(Application.platform == RuntimePlatform.Android)
		{
			GooglePlayManager.instance.showLeaderBoard(GetLeaderboardName(nivel));
		}
	}

	public bool IsUserAuthenticated()
	{
		if (DebuggingMode)
		{
			Debug.Log("Google Play Games: is user authenticated? ");
		}
		
		if (DebuggingMode)
		{
			Debug.Log("Google Play Games: user = " + (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED));
		}
		
		// Checks only the connection, so this can be true before googlePlayReady is set.
		return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED;
	}


	public void ReportAchievementProgress(string achievementName, int numSteps)
	{
		if (DebuggingMode)
		{
			Debug.Log("Google Play Games: report achievement progress");
		}

		if (Application.platform == RuntimePlatform.Android && IsUserAuthenticated())
		{
            // Increments are cumulative, so reporting the same steps twice adds them twice.
            GooglePlayManager.instance.incrementAchievement(achievementName, numSteps);
        }
	}

	public void ReportScore(int scoreToReport, int nivel)
	{
		if (DebuggingMode)
		{
			Debug.Log("Google Play Games: report score " + this.GetLeaderboardName(nivel) + " ABC="+googlePlayReady);
		}

		// Scores are sent only once the player has loaded; otherwise they are dropped, not queued.
		if (Application.platform == RuntimePlatform.Android && googlePlayReady)
		{
			if (DebuggingMode)
			{
				Debug.Log("Google Play Games: report score worked "+nivel+" "+scoreToReport);
			}
			
            GooglePlayManager.instance.submitScoreById(GetLeaderboardName(nivel),scoreToReport);
            
		} else
		{
			if (DebuggingMode)
			{
				Debug.Log("Google Play Games: report score not worked "+nivel+" "+scoreToReport);
			}
		}
	}

	public void ReportGameCenterAchievements()
	{
		
		if (DebuggingMode)
		{
			Debug.Log("Google Play Games: Report Game center achievements");
		}
		
		if (Application.platform == RuntimePlatform.Android && IsUserAuthenticated() && googlePlayReady)
        {
			waitingToReportAchievements = true;

            // Added per request and removed by the handler itself, so each registration handles
            // one load result.
            GooglePlayManager.instance.addEventListener("achievements_loaded", OnAchivmentsLoaded);
            GooglePlayManager.instance.loadAchivments();
		}
	}
	
	private void ReportAchievementsAfterRecievedAchievements()
	{
		// The connection can change between the request and this callback, so the checks run
		// again.
		if (Application.platform != RuntimePlatform.Android || !IsUserAuthenticated()) 
        {
            return;
        }
        
        if(m_achievementsArray == null)
        {
            Debug.LogError("Couldn't retrieve achievements array");
            return;
        }

        Achievements achievements = FindObjectOfType(typeof(Achievements)) as Achievements;
                
        if(achievements == null)
        {
            Debug.LogError("Couldn't retrieve achievements");
            return;
        }

		string achievementName = string.Empty;
		int progressToReport = 0;
		GPAchievement currentAchievement = null;
		int currentProgress = 0;
		
		// Indexes 0 to 21 map to the names and ids below; any higher index gets empty strings from
		// both lookups.
		for (int i = 0; i < achievements.Count; i++)
		{
			achievementName = GetAchievementName(i);
            // Local progress is floored to whole steps; 37.8 becomes 37.
            progressToReport = Mathf.FloorToInt(achievements.GetAchievementProgress(i));

            // The server entry is looked up by GetAchievementID, while the increment uses
            // GetAchievementName. A missing entry counts as zero steps.
            currentAchievement = GooglePlayManager.instance.GetAchievementd(GetAchievementID(i));
            currentProgress = currentAchievement == null ? 0 : currentAchievement.currentSteps;


            // Sends only positive local progress that is ahead of the server, raising the server
            // to the local total. Local 37 with server 30 sends 7, a missing entry sends all 37,
            // and an equal or higher server value sends nothing.
            if(progressToReport > 0 && ((currentAchievement != null && currentProgress < progressToReport) || currentAchievement == null))
            {
                int incrementAmmount = progressToReport - currentProgress;
                GooglePlayManager.instance.incrementAchievement(achievementName, incrementAmmount);

                if (DebuggingMode)
                {
                    Debug.Log("DID incrementAchievement " + incrementAmmount + " achievement: " + achievementName);
                }
            }
            else
			{
                   // Nothing is sent here; in debug mode the checks only log which condition
                   // blocked the increment.
                   if(currentAchievement == null && DebuggingMode)
                   {
                       Debug.Log("Did NOT incrementAchievement achievement" + achievementName + " reason=achievement null");
                   }
                   else if(progressToReport == 0 && DebuggingMode)
                   {
                       Debug.Log("Did NOT incrementAchievement achievement" + achievementName + " reason= progressToReport == 0");
                   }
                   else if(currentProgress == progressToReport && DebuggingMode)
                   {
                       Debug.Log("Did NOT incrementAchievement achievement" + achievementName + " reason= currentProgress == progressToReport =>" + progressToReport);
                   }
                   else if(DebuggingMode)
                   {
                       Debug.Log("Did NOT incrementAchievement achievement" + achievementName + " reason= Unknown");
                   }

			}
		}
	}
	
	
	private string GetLeaderboardName(int level)
	{
        // The level number is embedded: level 3 gives leaderboard_level3_highscores.
        return "leaderboard_level" + level + "_highscores";
	}
	
	private string GetAchievementID(int index)
	{
		string name = string.Empty;
        
		// Index order must match GetAchievementName and the Achievements component; an unknown
		// index returns an empty string.
		switch(index)
		{
                
			case 0:
				name = "YOUR_ACHIEVEMENT_ID_0";
				break;
			case 1:
				name = "YOUR_ACHIEVEMENT_ID_1";
				break;
			case 2:
				name = "YOUR_ACHIEVEMENT_ID_2";
				break;
			case 3:
				name = "YOUR_ACHIEVEMENT_ID_3";
				break;
			case 4:
				name = "YOUR_ACHIEVEMENT_ID_4";
				break;
			case 5:
				name = "YOUR_ACHIEVEMENT_ID_5";
				break;
			case 6:
				name = "YOUR_ACHIEVEMENT_ID_6";
				break;
			case 7:
				name = "YOUR_ACHIEVEMENT_ID_7";
				break;
			case 8:
				name = "YOUR_ACHIEVEMENT_ID_8";
				break;
			case 9:
				name = "YOUR_ACHIEVEMENT_ID_9";
				break;
			case 10:
				name = "YOUR_ACHIEVEMENT_ID_10";
				break;
			case 11:
				name = "YOUR_ACHIEVEMENT_ID_11";
				break;
			case 12:
				name = "YOUR_ACHIEVEMENT_ID_12";
				break;
			case 13:
				name = "YOUR_ACHIEVEMENT_ID_13";
				break;
			case 14:
				name = "YOUR_ACHIEVEMENT_ID_14";
				break;
			case 15:
				name = "YOUR_ACHIEVEMENT_ID_15";
				break;
			case 16:
				name = "YOUR_ACHIEVEMENT_ID_16";
				break;
			case 17:
				name = "YOUR_ACHIEVEMENT_ID_17";
				break;
			case 18:
				name = "YOUR_ACHIEVEMENT_ID_18";
				break;
			case 19:
				name = "YOUR_ACHIEVEMENT_ID_19";
				break;
			case 20:
				name = "YOUR_ACHIEVEMENT_ID_20";

				break;
			case 21:
				name = "YOUR_ACHIEVEMENT_ID_21";

				break;
		}
		
		return name;
	} 
	
	
	private string GetAchievementName(int index)
	{
		string name = string.Empty;
		
		// Same index order as GetAchievementID; incrementAchievement receives these names.
		switch(index)
		{
           
			case 0:
				name = "achievement_connect_facebook";
				
				break;
			case 1:
				name = "achievement_invite_friends";
				
				break;
			case 2:
				name = "achievement_challenging";
				
				break;
			case 3:
				name = "achievement_10_saves_row";
				
				break;
			case 4:
				name = "achievement_50_saves_row";
				
				break;
			case 5:
				name = "achievement_100_saves_row";
				
				break;
			case 6:
				name = "achievement_200_saves_row";
				
				break;
			case 7:
				name = "achievement_100_saves";
				
				break;
			case 8:
				name = "achievement_500_saves";
				
				break;
			case 9:
				name = "achievement_1000_saves";
				
				break;
			case 10:
				name = "achievement_5000_saves";
				
				break;
			case 11:
				name = "achievement_10000_saves";
				
				break;
			case 12:
				name = "achievement_30m_play";
				
				break;
			case 13:
				name = "achievement_1h_play";
				
				break;
			case 14:
				name = "achievement_2h_play";
				
				break;
			case 15:
				name = "achievement_5h_play";
				
				break;
			case 16:
				name = "achievement_level_1_complete";
				
				break;
			case 17:
				name = "achievement_level_3_complete";
				
				break;
			case 18:
				name = "achievement_level_5_complete";
				
				break;
			case 19:
				name = "achievement_level_8_complete";
				
				break;
			case 20:
				name = "achievement_level_10_complete";
				
				break;
			case 21:
				name = "achievement_3_stars_complete";
				
				break;
		}
		
		return name;
	}

private void OnAchivmentsLoaded (CEvent e) 
{
    // Unsubscribes first, so it runs once per ReportGameCenterAchievements request.
    GooglePlayManager.instance.removeEventListener("achievements_loaded", OnAchivmentsLoaded);
    GooglePlayResult result = e.data as GooglePlayResult;

    if(result.isSuccess)
        {
                m_achievementsArray = GooglePlayManager.instance.achievements;

            // Runs a pending sync only if one was requested, then clears the request.
            if (waitingToReportAchievements)
			{
                ReportAchievementsAfterRecievedAchievements();

                waitingToReportAchievements = false;
            }
    }
    else
    {
            Debug.LogError("OnAchivmentsLoaded error " + result.message);
    }

}

private void OnAchivmentUpdated (CEvent e) 
{
    
    GooglePlayResult result = e.data as GooglePlayResult;
                   
    if(DebuggingMode)
    {
        Debug.Log("OnAchivmentUpdated Id: " + result.achievementId + "\n status: " + result.message);
    }
}

private void OnLeaderBoardsLoaded(CEvent e) 
{
    
    GooglePlayManager.instance.removeEventListener("leaderboards_loeaded", OnLeaderBoardsLoaded);
    
    GooglePlayResult result = e.data as GooglePlayResult;
    if(result.isSuccess)
    {
    }
}

private void OnScoreSubmited(CEvent e) 
{
    GooglePlayResult result = e.data as GooglePlayResult;
    if(DebuggingMode)
    {
        Debug.Log("OnScoreSubmited" + result.message);
    }
}

private void OnPlayerInfoLoaded(CEvent e) 
{
    GooglePlayResult result = e.data as GooglePlayResult;
    // Success records the name and marks the service ready. Failure stores the error text and
    // clears readiness, which blocks score and achievement reporting.
    if(result.isSuccess)
    {
        playerLabel = GooglePlayManager.instance.player.name;
        Debug.Log("Google Play Services loggedIn. User: " + playerLabel);

        googlePlayReady = true;
    }
    else
    {
        playerLabel  = "error: ";
        playerLabel +=  result.message;

        googlePlayReady = false;
    }
}    



private void OnPlayerDisconnected() 
{
    playerLabel = "Player disconnected";

    googlePlayReady = false;
}

private void OnPlayerConnected() 
{
    if(DebuggingMode)
    {
        Debug.Log("OnPlayerConnected()");
    }
    
    // Connection alone does not set readiness; the result arrives through player_loaded in
    // OnPlayerInfoLoaded.
    GooglePlayManager.instance.loadPlayer();
}
	
	void OnDestroy()
	{
        // remove listeners to stop memory leak
        if(!Singletone<GooglePlayConnection>.IsDestroyed)
        {
            // Skipped when the plugin singleton is already destroyed.
            GooglePlayConnection.instance.removeEventListener("player_connected", OnPlayerConnected);
            GooglePlayConnection.instance.removeEventListener("player_disconnected", OnPlayerDisconnected);
        }

        // remove listeners to stop memory leak
        if(!Singletone<GooglePlayManager>.IsDestroyed)
        {
            // achievements_loaded is not removed here, because OnAchivmentsLoaded removes it
            // itself.
            GooglePlayManager.instance.removeEventListener("achievement_updated", OnAchivmentUpdated);
            GooglePlayManager.instance.removeEventListener("player_loaded", OnPlayerInfoLoaded);
            GooglePlayManager.instance.removeEventListener("score_submited", OnScoreSubmited);
        }
    }

}
