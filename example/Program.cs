using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VRStandardAssets.Utils;

/// <summary>
/// The host: loads a scene, then reads commands, one a line, and does the player's part
/// (the reticle, the touchpad, the back key) and the editor's (the selection).
/// </summary>
public static class Program
{
	static VRInteractiveItem _gazed;

	public static void Main(string[] args)
	{
		Escenas.Registrar();
		Engine.SceneLoaded += Cargada;
		// With no argument the menu scene is loaded.
		SceneManager.LoadScene(args.Length > 0 ? args[0] : "Menu");
		// The scene loads at the end of the first frame and wakes in the second.
		Engine.Frame();
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			Ejecutar(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
		}
	}

	/// <summary>Prints each scene load and the DaydreamInput events of the new scene.</summary>
	static void Cargada(string escena)
	{
		Console.WriteLine("scene " + escena + " loaded");
		// The gazed item belonged to the old scene.
		_gazed = null;
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			foreach (DaydreamInput input in root.GetComponentsInChildren<DaydreamInput>())
			{
				// NONE swipes are not printed.
				input.OnSwipe += dir => { if (dir != DaydreamInput.Direction.NONE) Console.WriteLine("swipe " + dir); };
				input.OnDown += () => Console.WriteLine("down");
				input.OnUp += () => Console.WriteLine("up");
			}
		}
	}

	static void Ejecutar(string[] c)
	{
		// Only these commands take an object name. Find sees active objects only, so a hidden
		// object gives the message below.
		bool conNombre = c.Length > 1 && (c[0] == "click" || c[0] == "gaze" || c[0] == "slide" || c[0] == "select" || c[0] == "show");
		GameObject go = conNombre ? GameObject.Find(c[1]) : null;
		if (conNombre && go == null)
		{
			Console.WriteLine("no active object named " + c[1]);
			return;
		}
		switch (c[0])
		{
			case "wait":
				// The argument is read unchecked. A missing one throws, as it does for key, touch
				// and release.
				Engine.Run(Numero(c[1]));
				break;
			case "click":
				VRInteractiveItem item = go.GetComponent<VRInteractiveItem>();
				if (item != null) item.Click();
				else go.GetComponent<Button>().onClick.Invoke();
				break;
			case "gaze":
				// The previous item is left before the new one is entered, so at most one is
				// gazed.
				if (_gazed != null) _gazed.Out();
				_gazed = go.GetComponent<VRInteractiveItem>();
				// An object with no VRInteractiveItem throws here.
				_gazed.Over();
				break;
			case "slide":
				go.GetComponent<Slider>().normalizedValue = Numero(c[2]);
				break;
			case "key":
				// The key name must match a KeyCode exactly, or Enum.Parse throws.
				Input.Pressed.Add((KeyCode)Enum.Parse(typeof(KeyCode), c[1]));
				Engine.Frame();
				break;
			case "touch":
			case "release":
				GvrController.TouchPos = new Vector2(Numero(c[1]), Numero(c[2]));
				GvrController.TouchDown = c[0] == "touch";
				GvrController.TouchUp = c[0] == "release";
				Engine.Frame();
				// The touch flags last exactly one frame.
				GvrController.TouchDown = GvrController.TouchUp = false;
				break;
			case "select":
				Gizmos.Drawn.Clear();
				go.SendMessage("OnDrawGizmosSelected");
				foreach (var sphere in Gizmos.Drawn)
				{
					Console.WriteLine((sphere.Key.Equals(Color.red) ? "red " : "green ") + sphere.Value);
				}
				break;
			case "show":
				Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
				if (go != null) Mostrar(go, 0);
				else foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) Mostrar(root, 0);
				break;
			default:
				Console.WriteLine("unknown command " + c[0]);
				break;
		}
	}

	static float Numero(string s)
	{
		// Invariant culture, so "0.5" parses the same on any locale.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>An active object and its active children, indented, with what the engine's components show.</summary>
	static void Mostrar(GameObject go, int nivel)
	{
		// An inactive object hides its whole subtree.
		if (!go.activeInHierarchy) return;
		string linea = new string(' ', nivel * 2) + go.name + " " + go.transform.position;
		TextMesh texto = go.GetComponent<TextMesh>();
		if (texto != null) linea += " text=\"" + texto.text + "\"";
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null && renderer.material != null)
		{
			linea += " material=" + renderer.material.name;
			Texture textura = renderer.material.GetTexture("_MainTex");
			if (textura != null) linea += " texture=" + textura.name;
		}
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio != null && audio.isPlaying) linea += " playing";
		Animator animator = go.GetComponent<Animator>();
		if (animator != null) linea += " triggers=[" + string.Join(",", animator.triggers) + "]";
		if (Engine.SelectedObject == go) linea += " selected";
		Slider slider = go.GetComponent<Slider>();
		if (slider != null) linea += " value=" + slider.normalizedValue.ToString("F2", CultureInfo.InvariantCulture);
		VolumeControl volumen = go.GetComponent<VolumeControl>();
		float db;
		// When the mixer has no such parameter, nothing is added.
		if (volumen != null && volumen._audioMixer.GetFloat(volumen._volume, out db)) linea += " mixer " + volumen._volume + "=" + db.ToString("F1", CultureInfo.InvariantCulture);
		Console.WriteLine(linea);
		for (int i = 0; i < go.transform.childCount; i++) Mostrar(go.transform.GetChild(i).gameObject, nivel + 1);
	}
}
