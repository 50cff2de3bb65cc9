using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene from a clean engine, as the host does.</summary>
static class Juego
{
	public static void Cargar(string escena, int semilla = 1)
	{
		Engine.Reset();
		Random.InitState(semilla);
		Escenas.Registrar();
		SceneManager.LoadScene(escena);
		Engine.Frame();
		Engine.Frame();
	}

	public static T Find<T>(string nombre)
	{
		return GameObject.Find(nombre).GetComponent<T>();
	}
}
