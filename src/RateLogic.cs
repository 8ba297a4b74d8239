/*
 * Decides when to ask the player to rate the game and keeps its counters and the last prompt date
 * in PlayerPrefs. The prompt offers two choices. Later counts toward a permanent refusal. Now
 * opens the store page and stops all future prompts.
 */
using UnityEngine;

using System;

public class RateLogic {
	private const string StoreLink = "http://play.google.com/store/apps/details?id=com.obmenia.cuthalf";
	
	private const string SAVED_RATED_GAME = "SavedRatedGame";
	private const string SAVED_LATER_RATE_COUNT = "SavedLaterRateCount";
	private const string SAVED_REFUSED_RATE_GAME = "SavedRefusedRateGame";
	
	private const string SAVED_RATED_LAST_YEAR = "SavedRatedLastYear";
	private const string SAVED_RATED_LAST_MONTH = "SavedRatedLastMonth";
	private const string SAVED_RATED_LAST_DAY = "SavedRatedLastDay";
	private const string SAVED_RATE_COUNT = "SavedRateCount";
	
	private const int RateCount = 7;
	private const int DaysToPass = 1;
	
	private const int MaxLaterCount = 3;
	
	/// <summary>
	/// Each call that passes the checks counts one step, and the prompt appears on the seventh;
	/// then the counter resets and the date is saved. With no saved date the start is 1 January
	/// 1900, so the day check passes at first. After that, at least one whole day since the last
	/// prompt must pass before any counting.
	/// </summary>
	public static void rateGame() {
		if (!Utils.HasInternet()) {
			return;
		}
		
		// if already rated game, ignore
		if (PlayerPrefs.GetInt(SAVED_RATED_GAME) != 0 ||  
			PlayerPrefs.GetInt(SAVED_REFUSED_RATE_GAME) != 0) {
			return;
		}
		
		DateTime startDate = new DateTime(PlayerPrefs.GetInt(SAVED_RATED_LAST_YEAR, 1900), PlayerPrefs.GetInt(SAVED_RATED_LAST_MONTH, 1), PlayerPrefs.GetInt(SAVED_RATED_LAST_DAY, 1));
		DateTime endDate = System.DateTime.UtcNow;
		TimeSpan span = endDate.Subtract(startDate);

		if( span.Days < DaysToPass ) {
			return;
		}

		int cnt = PlayerPrefs.GetInt(SAVED_RATE_COUNT);
		cnt++;
		
		if (cnt >= RateCount) {
			LanguageManager lm = LanguageManager.getInstance();
			MessageBox message = MessageBox.Create(lm.getText("rate_question"));
			
			message.AddButton(lm.getText("rate_later"), pressedLater);
			message.AddButton(lm.getText("ok"), pressedNow);
			message.SetCloseButtonCallback(pressedLater);
	
			message.Show();
			
			cnt = 0;	// restart

			// save last asking
			PlayerPrefs.SetInt(SAVED_RATED_LAST_YEAR,  endDate.Year);
			PlayerPrefs.SetInt(SAVED_RATED_LAST_MONTH, endDate.Month);
			PlayerPrefs.SetInt(SAVED_RATED_LAST_DAY,   endDate.Day);
		} 
		
		PlayerPrefs.SetInt(SAVED_RATE_COUNT, cnt);
		PlayerPrefs.Save();
	}
	
	static void pressedNow() {
		if (Utils.CheckInternet()) {
			Application.OpenURL(StoreLink);
			PlayerPrefs.SetInt(SAVED_RATED_GAME, 1);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// This is also the close callback, so closing the box counts. The third later sets the refused
	/// flag.
	/// </summary>
	static void pressedLater() {
		int cnt = PlayerPrefs.GetInt(SAVED_LATER_RATE_COUNT);
		cnt++;
		
		if (cnt >= MaxLaterCount) {
			PlayerPrefs.SetInt(SAVED_REFUSED_RATE_GAME, 1);
		}
		PlayerPrefs.SetInt(SAVED_LATER_RATE_COUNT, cnt);
		PlayerPrefs.Save();
	}
}
