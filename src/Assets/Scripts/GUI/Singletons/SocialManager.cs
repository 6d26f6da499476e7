/*
 * Wraps Unity's Social API. Initialize signs the local user in, and the other methods post scores
 * and achievements or open the Game Center leaderboard UI. None of them passes a result callback,
 * so outcomes are not checked.
 */
using System;
using UnityEngine.SocialPlatforms;


using UnityEngine;



using UnityEngine.SocialPlatforms.GameCenter;

public class SocialManager : Singleton<SocialManager>
{
		/// <summary>
		/// Holds the result of the last authentication.
		/// </summary>
		bool signedIn;
		
		public static string LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";
		public static string FIRST_CATCH = "FIRST_CATCH_ACHIEVEMENT_ID_PLACEHOLDER";
		public static string ALL_STARS = "ALL_STARS_ACHIEVEMENT_ID_PLACEHOLDER";
		
		/// <summary>
		/// Protected so that other classes cannot create instances with new.
		/// </summary>
		protected SocialManager()
		{
		}
		
		// Use this for initialization
		void Start()
		{
		                                                                       
		}
		
		// Update is called once per frame
		void Update()
		{
		
		}
		
		public void Initialize()
		{
				Authenticate();
		}
		
		private void ReportAchievement(string achievement, int amount)
		{
				// A progress value of 100 marks the achievement as fully complete.
				Social.ReportProgress(achievement, amount, null);
		}
		
		public void ReportScore(float score)
		{	
				// The cast truncates toward zero, so 12.9 is reported as 12.
				Social.ReportScore((long)score, LEADERBOARD_ID, null);
		}
		
		public void ReportAllStarsAchievement()
		{
				ReportAchievement(ALL_STARS, 100);
		}
		
		public void ReportFirstCatchAchievement()
		{
				ReportAchievement(FIRST_CATCH, 100);
		}
		
		public void ShowTodayLeaderboard(string leaderboardId)
		{
				ShowLeaderboard (leaderboardId, TimeScope.Today);
		}
		
		public void ShowWeekLeaderboard(string leaderboardId)
		{
				ShowLeaderboard (leaderboardId, TimeScope.Week);
		}
		
		public void ShowLifetimeLeaderboard(string leaderboardId)
		{
				ShowLeaderboard (leaderboardId, TimeScope.AllTime);
		}
		
		private void ShowLeaderboard(string leaderboardId, TimeScope scope)
		{
				GameCenterPlatform.ShowLeaderboardUI(leaderboardId, scope);
		}
		
		public void Authenticate(System.Action<bool> callback = null)
		{
				// Runs when authentication finishes. signedIn is set before the optional callback
				// gets the same result.
				Social.localUser.Authenticate(success => {
						signedIn = success;
						if (callback != null) callback(success);
				});
		}
}
