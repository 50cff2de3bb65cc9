using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loading screen: loads the scene chosen before it, showing the instructions first for the
/// Tutorial.
/// </summary>
public class LoadingManager : MonoBehaviour {
	public static string _escenaACargar;
	public LoadingInstrucciones _instrucciones;

	void Start()
	{
		if (_escenaACargar == "Tutorial")
		{
			// The instructions load the Tutorial themselves when they end.
			StartCoroutine(_instrucciones.MostrarInstruccionesYCargarEscena());
		}
		else
		{
			SceneManager.LoadSceneAsync(_escenaACargar);
		}
	}
}
