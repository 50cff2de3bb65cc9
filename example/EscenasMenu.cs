using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using VRStandardAssets.Utils;

/// <summary>The menu scenes: Menu, LoadingScreen, Muerte (the run's summary) and PruebaIAP.</summary>
public static partial class Escenas
{
	/// <summary>
	/// Builds the main menu: the game-wide components, a camera fade shared by every scene button
	/// here, three missions with their leaderboards, and the options.
	/// </summary>
	public static void Menu()
	{
		// One object holds the purchase, gamepad and leaderboard components; gpg is kept so the
		// sign-out button below can call it.
		GameObject juego = Objeto("ManagerJuego", null, Vector3.zero);
		juego.AddComponent<IAPSkyfighter>();
		juego.AddComponent<SingletonEntreEscenas>();
		juego.AddComponent<ManagerGamepadChecker>();
		GPGLeaderboard gpg = juego.AddComponent<GPGLeaderboard>();
		VRCameraFade fade = Camara();

		// Missions: a button, a leaderboard panel and a menu each; mission 0 active at start.
		GameObject misiones = Objeto("Misiones", null, new Vector3(0, 0, 3));
		ManagerMisiones manager = misiones.AddComponent<ManagerMisiones>();
		GameObject leaderboards = Objeto("Leaderboards", null, new Vector3(2, 0, 3));
		manager._managerLeaderboard = leaderboards.AddComponent<ManagerLeaderBoard>();
		// _misionExistenteMax and the three arrays must all agree with the loop count of 3, since
		// index i of each belongs to mission i.
		manager._misionExistenteMax = 3;
		manager._botonesMision = new BotonMision[3];
		manager._menusMision = new GameObject[3];
		manager._managerLeaderboard._leaderboards = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Only mission 0 starts with MisionOn, matching its menu being the only one active and
			// its button the only one with events disabled.
			VRInteractiveItem item = Boton("Mision" + i, misiones, new Vector3(i - 1, 1, 0), Mat(i == 0 ? "MisionOn" : "MisionOff"));
			BotonMision boton = item.gameObject.AddComponent<BotonMision>();
			boton._indiceMision = i;
			boton._OnMaterial = Mat("MisionOn");
			boton._OffMaterial = Mat("MisionOff");
			boton._interactiveItems = item;
			boton._managerMisiones = manager;
			item._disabledEvents = i == 0;
			manager._botonesMision[i] = boton;
			// All mission menus sit at the same spot with no parent, so only one of them may be
			// active at a time.
			manager._menusMision[i] = Objeto("MenuMision" + i, null, new Vector3(0, 0, 3));
			manager._menusMision[i].SetActive(i == 0);
			manager._managerLeaderboard._leaderboards[i] = Leaderboard(i, leaderboards);
		}

		// Mission 0: training day until the tutorial is done, then the final test.
		ComprobarTutoTerminado tuto = manager._menusMision[0].AddComponent<ComprobarTutoTerminado>();
		// Both buttons share one position. The final test starts hidden, so training day is the
		// one shown at first.
		tuto._botonTrainingDay = BotonDeEscena("BotonTrainingDay", manager._menusMision[0], new Vector3(0, -1, 0), "Tutorial", true, fade).gameObject;
		tuto._botonFinalTest = BotonDeEscena("BotonFinalTest", manager._menusMision[0], new Vector3(0, -1, 0), "FinalTest", true, fade).gameObject;
		tuto._botonFinalTest.SetActive(false);

		// Mission 1: locked until bought.
		AvisoIAP aviso = Aviso(manager._menusMision[1], fade);
		VRInteractiveItem comprar = Boton("BotonBuyMision1", aviso._PanelNormal, new Vector3(0, -1, 0), Mat("BotonBuy"));
		BotonBuy buy = comprar.gameObject.AddComponent<BotonBuy>();
		// This SKU must equal the one the PruebaIAP scene asks for.
		buy._sku = "MISSION01";
		buy._precioFloat = 0.99f;
		// The shown price text has to be kept in step with _precioFloat by hand.
		buy._precio = Texto("PrecioMision1", comprar.gameObject, new Vector3(0, -0.3f, 0), "0.99");
		buy._interactiveItems = comprar;
		buy._AvisoIAP = aviso;
		// The play button takes the buy button's position and starts hidden, so only one of the
		// two is shown at a time.
		buy._playButton = BotonDeEscena("BotonJugarMision1", aviso._PanelNormal, new Vector3(0, -1, 0), "Mision1", true, fade).gameObject;
		buy._playButton.SetActive(false);

		Texto("ProximamenteMision2", manager._menusMision[2], Vector3.zero, "Coming soon");

		// Options: volume, language, sign-out.
		GameObject opciones = Objeto("Opciones", null, new Vector3(-2, 0, 3));
		GameObject volumen = Objeto("SliderVolumen", opciones, Vector3.zero);
		Slider slider = volumen.AddComponent<Slider>();
		// The start value is set before the listener below is added, so VolumeControl is not
		// called for it.
		Campo(slider, "m_Value", 0.5f);
		VolumeControl control = volumen.AddComponent<VolumeControl>();
		control._audioMixer = new AudioMixer { name = "MainMixer" };
		slider.onValueChanged.AddListener(control.SliderToVolume);
		foreach (string idioma in new[] { "en", "es" })
		{
			// "en" goes half a unit left and "es" half a unit right.
			GameObject go = Objeto(idioma, opciones, new Vector3(idioma == "en" ? -0.5f : 0.5f, 1, 0));
			go.AddComponent<Button>();
			go.AddComponent<BotonIdiomaSeleccionado>()._languageCode = idioma;
		}
		Objeto("BotonCerrarSesion", opciones, new Vector3(0, -1, 0)).AddComponent<Button>().onClick.AddListener(gpg.OnLogOut);
	}

	/// <summary>
	/// The loading screen: only the "Loading..." text starts visible. Every instruction screen
	/// starts hidden.
	/// </summary>
	public static void LoadingScreen()
	{
		GameObject go = Objeto("LoadingManager", null, new Vector3(0, 0, 3));
		LoadingInstrucciones ins = go.AddComponent<LoadingInstrucciones>();
		go.AddComponent<LoadingManager>()._instrucciones = ins;
		ins.m_CameraFade = Camara();
		ins._loading = Texto("Loading", go, Vector3.zero, "Loading...").gameObject;
		ins._instruccion_U_D = Pantalla("InstruccionArribaAbajo", go, false);
		ins._instruccion_L_R = Pantalla("InstruccionIzquierdaDerecha", go, false);
		ins._instruccionEnergia = Pantalla("InstruccionEnergia", go, false);
		ins._energiaOK = Pantalla("EnergiaOK", go, false);
		ins._energiaDanger = Pantalla("EnergiaDanger", go, false);
		ins._touchpadShot = Pantalla("TouchpadShot", go, false);
		ins._touchpadShot2 = Pantalla("TouchpadShot2", go, false);
		ins._touchpadSlowDown = Pantalla("TouchpadSlowDown", go, false);
		ins._touchpadSpeedUp = Pantalla("TouchpadSpeedUp", go, false);
		ins._instruccion_gamepad = Pantalla("InstruccionGamepad", go, false);
	}

	public static void Muerte()
	{
		// The finished run: one upgrade (energy) earned in mission 1.
		global::Muerte run = Objeto("Muerte", null, Vector3.zero).AddComponent<global::Muerte>();
		// Fixed run figures, so the summary has something to count up to. The three flags follow
		// the shield, energy, weapon order of the texts below.
		run._cantidadMonedas = 120;
		run._enemigosDestruidos = 14;
		run._distanciaRecorrida = 2345.6f;
		run._mejorasConseguidas = new[] { false, true, false };
		run._misionNumber = 1;
		VRCameraFade fade = Camara();

		GameObject go = Objeto("EscenaMuerte", null, new Vector3(0, 0, 4));
		EscenaMuerte e = go.AddComponent<EscenaMuerte>();
		// The counters start at "0". The result texts start hidden.
		e._textoCantidadMonedad = Texto("TextoMonedas", go, new Vector3(-1, 1, 0), "0");
		e._textoCantidadEnemigos = Texto("TextoEnemigos", go, new Vector3(1, 1, 0), "0");
		e._textoDistancia = Texto("TextoDistancia", go, new Vector3(-1, 0.5f, 0), "0 m");
		e._textoDistanciaRecord = Texto("TextoDistanciaRecord", go, new Vector3(1, 0.5f, 0), "0 m");
		e._textoNewRecord = Texto("TextoNewRecord", go, Vector3.zero, "NEW RECORD", false);
		e._textoSystemFailure = Texto("TextoSystemFailure", go, Vector3.zero, "SYSTEM FAILURE", false);
		e._textoNewRank = Texto("TextoNewRank", go, Vector3.zero, "NEW RANK", false);
		e._textoBestRank = Texto("TextoBestRank", go, Vector3.zero, "BEST RANK", false);
		e._textoShieldMejora = Texto("TextoShieldMejora", go, Vector3.zero, "SHIELD UPGRADE", false);
		e._textoEnergyMejora = Texto("TextoEnergyMejora", go, Vector3.zero, "ENERGY UPGRADE", false);
		e._textoWeaponMejora = Texto("TextoWeaponMejora", go, Vector3.zero, "WEAPON UPGRADE", false);
		e._rank = Texto("Rank", go, new Vector3(0, -0.5f, 0), "0");
		// The rank text grows to 1.5 times its size over 0.5 s.
		Escalador escalador = e._rank.gameObject.AddComponent<Escalador>();
		escalador._escalaMaxima = 1.5f;
		escalador._duracion = 0.5f;
		// The main screen starts visible and the icon hidden.
		e._renderer = Pantalla("Pantalla", go, true).GetComponent<Renderer>();
		e._iconRenderer = Pantalla("Icono", go, false).GetComponent<Renderer>();
		e._finPartidaTexture = Tex("FinPartida");
		e._newRecordTexture = Tex("NewRecord");
		e._systemFailureTexture = Tex("SystemFailure");
		e._newRecordIconTexture = Tex("NewRecordIcon");
		e._newRankTexture = Tex("NewRank");
		e._bestRankTexture = Tex("BestRank");
		e._shieldMejoraTexture = Tex("ShieldMejora");
		e._energyMejoraTexture = Tex("EnergyMejora");
		e._weaponMejoraTexture = Tex("WeaponMejora");
		e._maskara = Objeto("Mascara", go, Vector3.zero).AddComponent<Animator>();
		e._audioFailure = Sonido("AudioFailure", go);
		e._audioFin = Sonido("AudioFin", go);
		e._audioRecord = Sonido("AudioRecord", go);
		e._audioRank = Sonido("AudioRank", go);
		e._audioBestRank = Sonido("AudioBestRank", go);
		// Goes back to Menu with no loading screen and stays hidden at first.
		e._tapToPlay = BotonDeEscena("TapToPlay", go, new Vector3(0, -1, 0), "Menu", false, fade).gameObject;
		e._tapToPlay.SetActive(false);
	}

	/// <summary>
	/// A test scene with just the purchase notice and one button that opens it for mission 1's SKU.
	/// </summary>
	public static void PruebaIAP()
	{
		Objeto("ManagerJuego", null, Vector3.zero).AddComponent<IAPSkyfighter>();
		// With a null parent the notice is a root object.
		AvisoIAP aviso = Aviso(null, Camara());
		GameObject go = Objeto("BotonPruebaIAP", null, new Vector3(0, -1, 3));
		go.AddComponent<Button>().onClick.AddListener(() => aviso.ShowIAP("MISSION01"));
		go.AddComponent<PruebaBuyIAP>();
	}

	/// <summary>
	/// Each call makes a new camera object, so a scene that calls it once shares one fade.
	/// </summary>
	static VRCameraFade Camara()
	{
		return Objeto("Camara", null, Vector3.zero).AddComponent<VRCameraFade>();
	}

	/// <summary>
	/// Each call makes a new material. Only its name identifies it, and the name is what the show
	/// command prints.
	/// </summary>
	static Material Mat(string nombre) { return new Material { name = nombre }; }

	static Texture Tex(string nombre) { return new Texture { name = nombre }; }

	static AudioSource Sonido(string nombre, GameObject padre)
	{
		return Objeto(nombre, padre, Vector3.zero).AddComponent<AudioSource>();
	}

	/// <summary>
	/// Pass activo false for texts that stay hidden until the scene logic turns them on.
	/// </summary>
	static TextMesh Texto(string nombre, GameObject padre, Vector3 posicion, string texto, bool activo = true)
	{
		GameObject go = Objeto(nombre, padre, posicion);
		go.SetActive(activo);
		TextMesh t = go.AddComponent<TextMesh>();
		t.text = texto;
		return t;
	}

	/// <summary>An object showing a material of its own name.</summary>
	static GameObject Pantalla(string nombre, GameObject padre, bool activo)
	{
		GameObject go = Objeto(nombre, padre, Vector3.zero);
		go.AddComponent<Renderer>().material = Mat(nombre);
		go.SetActive(activo);
		return go;
	}

	/// <summary>A reticle button: VRInteractiveItem, Renderer, and MenuButtonSound with its two sounds as children.</summary>
	static VRInteractiveItem Boton(string nombre, GameObject padre, Vector3 posicion, Material material)
	{
		GameObject go = Objeto(nombre, padre, posicion);
		VRInteractiveItem item = go.AddComponent<VRInteractiveItem>();
		go.AddComponent<Renderer>().material = material;
		MenuButtonSound sonido = go.AddComponent<MenuButtonSound>();
		sonido._interactiveItem = item;
		sonido._audioSourceOver = Sonido(nombre + "SonidoOver", go);
		sonido._audioSourceClick = Sonido(nombre + "SonidoClick", go);
		return item;
	}

	/// <summary>
	/// The button's material is named after the button itself. loadingScreen chooses whether the
	/// scene change passes through LoadingScreen.
	/// </summary>
	static BotonEscena BotonDeEscena(string nombre, GameObject padre, Vector3 posicion, string escena, bool loadingScreen, VRCameraFade fade)
	{
		VRInteractiveItem item = Boton(nombre, padre, posicion, Mat(nombre));
		BotonEscena boton = item.gameObject.AddComponent<BotonEscena>();
		Campo(boton, "m_SceneToLoad", escena);
		Campo(boton, "m_CameraFade", fade);
		boton._interactiveItems = item;
		boton._loadingScreen = loadingScreen;
		return boton;
	}

	/// <summary>A mission's leaderboard panel (hidden): two tabs, distance on, each with its board.</summary>
	static GameObject Leaderboard(int mision, GameObject padre)
	{
		string n = "Leaderboard" + mision;
		GameObject panel = Objeto(n, padre, Vector3.zero);
		ManagerGrupoBotones grupo = panel.AddComponent<ManagerGrupoBotones>();
		grupo._botones = new BotonActivable[2];
		string[] tablas = { "Distancia", "Enemigos" };
		for (int i = 0; i < 2; i++)
		{
			VRInteractiveItem item = Boton(n + "Tab" + tablas[i], panel, new Vector3(i - 0.5f, 1, 0), Mat(i == 0 ? "TabOn" : "TabOff"));
			item._disabledEvents = i == 0;
			BotonLeaderboard tab = item.gameObject.AddComponent<BotonLeaderboard>();
			tab._grupoBotones = grupo;
			tab._indiceBoton = i;
			tab._onMaterial = Mat("TabOn");
			tab._offMaterial = Mat("TabOff");
			tab._interactiveItems = item;
			tab._myLeaderboard = Texto(n + tablas[i], panel, Vector3.zero, tablas[i] + " ranking, mission " + mision, i == 0).gameObject;
			grupo._botones[i] = tab;
		}
		// The whole panel is hidden only after all its children are built.
		panel.SetActive(false);
		return panel;
	}

	/// <summary>AvisoIAP with its normal panel and its (hidden) confirm panel holding confirm and back.</summary>
	static AvisoIAP Aviso(GameObject padre, VRCameraFade fade)
	{
		GameObject go = Objeto("AvisoIAP", padre, Vector3.zero);
		AvisoIAP aviso = go.AddComponent<AvisoIAP>();
		aviso._PanelNormal = Objeto("PanelNormal", go, Vector3.zero);
		aviso._PanelIAP = Objeto("PanelIAP", go, Vector3.zero);
		Texto("TextoAvisoIAP", aviso._PanelIAP, new Vector3(0, 0.5f, 0), "Buy this mission?");
		VRInteractiveItem si = Boton("BotonConfirmarIAP", aviso._PanelIAP, new Vector3(-0.5f, -1, 0), Mat("BotonConfirmarIAP"));
		BotonConfirmarIAP confirmar = si.gameObject.AddComponent<BotonConfirmarIAP>();
		Campo(confirmar, "m_CameraFade", fade);
		confirmar._interactiveItems = si;
		confirmar._AvisoIAP = aviso;
		VRInteractiveItem no = Boton("BotonBackIAP", aviso._PanelIAP, new Vector3(0.5f, -1, 0), Mat("BotonBackIAP"));
		BotonBackIAP back = no.gameObject.AddComponent<BotonBackIAP>();
		Campo(back, "m_CameraFade", fade);
		back._interactiveItems = no;
		back._AvisoIAP = aviso;
		aviso._PanelIAP.SetActive(false);
		return aviso;
	}
}
