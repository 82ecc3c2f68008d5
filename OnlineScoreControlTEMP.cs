/*
 * Holds a game name, a status message and score-service settings, and survives scene loads once
 * Main runs.
 */
using UnityEngine;


[System.Serializable]
public class OnlineScoreControlTEMP : MonoBehaviour {
	
	
	public string game = "crazyturkey";
	
	public string message = "Offline";



	string secretKey = "SECRET_KEY_PLACEHOLDER";
	string addScoreUrl = "http://www.scores-host.example/iphone/scores/scores.php?action=submit&return=rank&";
	string getScoreUrl = "http://www.scores-host.example/iphone/scores/scores.php?return=rank&";

	
	public void Main()
	{
		// Keeps the whole GameObject carrying this component, not just the component, alive across
		// scene loads.
		DontDestroyOnLoad(this);
	}
	

}
