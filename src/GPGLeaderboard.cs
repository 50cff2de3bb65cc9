/*
 * Sets up Google Play Games when the object starts and, five seconds later, signs the local user
 * in and logs the outcome; OnLogOut signs out through the same platform.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GPGLeaderboard : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		ActivarServiciosGoogle ();
		StartCoroutine (LogIn ());
	}

	public static void ActivarServiciosGoogle()
	{
		// Crear cliente instancia
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		
		PlayGamesPlatform.InitializeInstance(config);
		
		// Por defecto es desactivada esta linea
		PlayGamesPlatform.DebugLogEnabled = true;
		
		// Activar cliente
		PlayGamesPlatform.Activate();

	}
	
	public IEnumerator LogIn()
	{
		yield return new WaitForSeconds (5);
		Social.localUser.Authenticate((bool success) =>
		                              {
			if (success)
				Debug.Log ("Login Sucess");
			else
			{
				Debug.Log("Login failed");
				Debug.Log("Nombre de usuario: " + Social.localUser.userName);
			}
		});
	}

	/// <summary>
	/// The cast assumes Social.Active is the Play Games platform, which only holds after
	/// ActivarServiciosGoogle has run.
	/// </summary>
	public void OnLogOut()
	{
		((PlayGamesPlatform)Social.Active).SignOut();
	}
}
