using System.Collections.Generic;
using UnityEngine;

//Common Functions Class
//Holds the game's fixed data and the lock states. A changed value is saved in PlayerPrefs and read back in preference to its default.

public class CommonFunctions {
	public static int totalLevels = 30;
	public static int totalLevelPages = 3;
	const int totalTrucks = 5;
	// The leaderboard id of the game services account; set it to the id the console gives.
	public static string gpHighScoresId = "leaderboard_high_scores";
	
	// seconds and points for each level, 0-based
	static int[] levelTimes = { 45, 50, 55, 60, 60, 65, 70, 70, 75, 80, 80, 85, 90, 90, 95, 100, 100, 105, 110, 110, 115, 120, 120, 125, 130, 130, 135, 140, 140, 150 };
	static int[] levelScores = { 500, 550, 600, 650, 700, 750, 800, 850, 900, 950, 1000, 1050, 1100, 1150, 1200, 1250, 1300, 1350, 1400, 1450, 1500, 1550, 1600, 1650, 1700, 1750, 1800, 1850, 1900, 1950 };
	static string[] truckNames = { "Pickup", "Van", "Box Truck", "Tipper", "Trailer Truck" };
	
	static Dictionary<string, string> gameDictionary = createGameDictionary();
	
	static Dictionary<string, string> createGameDictionary() {
		Dictionary<string, string> data = new Dictionary<string, string>();
		for (int i = 0; i < totalLevels; i++) {
			for (int p = 0; p < totalTrucks; p++) {
				data["level" + i + "player" + p + "locked"] = i == 0 ? "no" : "yes";
			}
			data["level" + i + "time"] = levelTimes[i].ToString();
			data["level" + i + "score"] = levelScores[i].ToString();
		}
		for (int n = 0; n < totalTrucks; n++) {
			data["playertruck" + n + "locked"] = n == 0 ? "no" : "yes";
			data["playertruck" + n + "name"] = truckNames[n];
		}
		return data;
	}
	
	public static string getGameDictionaryData(string key) {
		if (PlayerPrefs.HasKey(key)) {
			return PlayerPrefs.GetString(key);
		}
		return gameDictionary[key];
	}
	
	public static void changeGameDictionary(string key, string value) {
		PlayerPrefs.SetString(key, value);
	}
}
