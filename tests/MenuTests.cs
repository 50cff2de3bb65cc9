using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.VR;
using VRStandardAssets.Utils;
using Xunit;

/// <summary>The menu, loading, purchase and summary scenes and the touchpad, driven as the host's commands drive them.</summary>
public class MenuTests
{
	/// <summary>
	/// Object names grouped for Vistos: the mission menus and leaderboards, the purchase panels and
	/// buttons, the loading-screen pages, and the summary texts.
	/// </summary>
	static readonly string[] Misiones = { "MenuMision0", "MenuMision1", "MenuMision2", "Leaderboard0", "Leaderboard1", "Leaderboard2" };
	static readonly string[] Compra = { "PanelNormal", "PanelIAP", "BotonBuyMision1", "BotonJugarMision1" };
	static readonly string[] Pantallas = { "Loading", "InstruccionArribaAbajo", "InstruccionIzquierdaDerecha", "InstruccionEnergia", "EnergiaOK", "EnergiaDanger", "TouchpadShot", "TouchpadShot2", "TouchpadSlowDown", "TouchpadSpeedUp", "InstruccionGamepad" };
	static readonly string[] Textos = { "TextoNewRecord", "TextoSystemFailure", "TextoNewRank", "TextoBestRank", "TextoShieldMejora", "TextoEnergyMejora", "TextoWeaponMejora" };
	const string E = "InstruccionEnergia,Energia";
	/// <summary>
	/// These are the loading-screen states expected before the input-specific pages. Seguir joins
	/// objects shown together with commas and separates changes with '|'. So E + "OK" expands to
	/// "InstruccionEnergia,EnergiaOK", the energy page shown together with its OK marker, and the
	/// OK and Danger markers are expected to alternate over five states.
	/// </summary>
	const string Inicio = "Loading|InstruccionArribaAbajo|InstruccionIzquierdaDerecha|" + E + "OK|" + E + "Danger|" + E + "OK|" + E + "Danger|" + E + "OK|";

	static string Escena() { return SceneManager.GetActiveScene().name; }
	static bool Activo(string n) { return GameObject.Find(n) != null; }
	/// <summary>
	/// Keeps the order of the names given, not the order in the scene, and yields an empty string
	/// when none of them is found.
	/// </summary>
	static string Vistos(params string[] n) { return string.Join(",", n.Where(Activo)); }
	static string Mats(params string[] n) { return string.Join(",", n.Select(x => Juego.Find<Renderer>(x).material.name)); }
	static void Click(string n) { Juego.Find<VRInteractiveItem>(n).Click(); }

	/// <summary>As Juego.Cargar, with a step between the scene's build and its first Awake and Start.</summary>
	static void Cargar(string escena, System.Action antes)
	{
		Engine.Reset();
		Escenas.Registrar();
		SceneManager.LoadScene(escena);
		Engine.Frame();
		// Runs after the scene is built but before its scripts start, so values written here, such
		// as PlayerPrefs keys, are what those scripts read. Unlike Juego.Cargar, this does not
		// reseed Random.
		antes();
		Engine.Frame();
	}

	/// <summary>Runs frame by frame, returning each new state seen (nulls skipped), joined by '|'.</summary>
	static string Seguir(float segundos, System.Func<string> estado)
	{
		List<string> vistos = new List<string>();
		// Takes segundos * 60 frames, one per loop, so 8 seconds is 480 frames. The state is read
		// before each frame, so the first entry is the state as the call begins.
		for (int i = 0; i < segundos * 60; i++)
		{
			string s = estado();
			// An entry is added only when it differs from the last one, so a state that comes back
			// after another is listed again, as in the OK|Danger|OK run of Inicio.
			if (s != null && (vistos.Count == 0 || vistos[vistos.Count - 1] != s)) vistos.Add(s);
			Engine.Frame();
		}
		return string.Join("|", vistos);
	}

	/// <summary>The scenes loaded while running.</summary>
	static string Cargas(float segundos)
	{
		List<string> l = new List<string>();
		System.Action<string> h = l.Add;
		Engine.SceneLoaded += h;
		// The handler is removed in finally because Engine.SceneLoaded is static; otherwise a
		// failing run would keep adding to this list during later tests.
		try { Engine.Run(segundos); }
		finally { Engine.SceneLoaded -= h; }
		return string.Join("|", l);
	}

	/// <summary>How many times the store answered a purchase while running.</summary>
	static int Compras(System.Action a)
	{
		int n = 0;
		System.Action h = () => n++;
		// Same pattern as Cargas: the static event loses the counter even when the action throws.
		IAPSkyfighter.OnFinishIAP += h;
		try { a(); }
		finally { IAPSkyfighter.OnFinishIAP -= h; }
		return n;
	}

	[Fact]
	public void BotonEscenaFundeYCargaPorLaPantallaDeCarga()
	{
		// TutoTerminado set to 1 makes the final-test button the one shown.
		Cargar("Menu", () => PlayerPrefs.SetInt("TutoTerminado", 1));
		Click("BotonFinalTest");
		Assert.True(Juego.Find<VRCameraFade>("Camara").IsFading);
		// Nothing loads during the first 0.45 s of the fade. By 0.75 s the loading screen and then
		// FinalTest have loaded, with the target kept in LoadingManager._escenaACargar.
		Assert.Equal("", Cargas(0.45f));
		Assert.Equal("LoadingScreen|FinalTest", Cargas(0.3f));
		Assert.Equal("FinalTest", LoadingManager._escenaACargar);
	}

	[Fact]
	public void BotonEscenaIgnoraClicsDuranteUnFundidoYCargaDirecta()
	{
		Juego.Cargar("Menu");
		VRCameraFade fade = Juego.Find<VRCameraFade>("Camara");
		// A one-second fade already running makes the next click do nothing: no scene loads in the
		// following 2 s.
		fade.StartCoroutine(fade.BeginFadeOut(1f, true));
		Click("BotonTrainingDay");
		Assert.Equal("", Cargas(2));
		Juego.Cargar("Muerte");
		// After 7 s of the summary, TapToPlay loads Menu straight away, with no LoadingScreen in
		// between.
		Engine.Run(7);
		Click("TapToPlay");
		Assert.Equal("Menu", Cargas(1));
	}

	static string Instrucciones()
	{
		Click("BotonTrainingDay");
		// Records the loading-screen pages only while that scene is active, for up to 50 s (3000
		// frames), and then expects Tutorial to be the active scene.
		string s = Seguir(50, () => Escena() == "LoadingScreen" ? Vistos(Pantallas) : null);
		Assert.Equal("Tutorial", Escena());
		return s;
	}

	[Fact]
	public void InstruccionesDelTouchpadEnOrdenYLuegoTutorial()
	{
		Juego.Cargar("Menu");
		// Without a gamepad, the four touchpad pages follow the common start, and Loading shows
		// once more before Tutorial.
		Assert.Equal(Inicio + "TouchpadShot|TouchpadShot2|TouchpadSlowDown|TouchpadSpeedUp|Loading", Instrucciones());
	}

	[Fact]
	public void InstruccionesDelGamepadSiHayUnoConectado()
	{
		Juego.Cargar("Menu");
		ManagerGamepadChecker c = Juego.Find<ManagerGamepadChecker>("ManagerJuego");
		// A joystick with an empty name does not count as a gamepad. The named one added below
		// replaces the touchpad pages with InstruccionGamepad.
		Input.ConnectedJoysticks.Add("");
		Engine.Frame();
		Assert.False(c._hayGamepad);
		Input.ConnectedJoysticks.Add("pad");
		Assert.Equal(Inicio + "InstruccionGamepad|Loading", Instrucciones());
	}

	[Fact]
	public void MisionElegidaMuestraSuMenuYSuLeaderboard()
	{
		Juego.Cargar("Menu");
		// Mission 0 shows its menu with no leaderboard; choosing another mission shows both its
		// menu and its leaderboard and switches the mission materials.
		Assert.Equal("MenuMision0", Vistos(Misiones));
		Click("Mision1");
		Assert.Equal("MenuMision1,Leaderboard1", Vistos(Misiones));
		Assert.Equal("MisionOff,MisionOn,MisionOff", Mats("Mision0", "Mision1", "Mision2"));
	}

	[Fact]
	public void MisionCeroBorraLosLeaderboardsYLaActivaNoCambia()
	{
		Juego.Cargar("Menu");
		Click("Mision2");
		// Clicking the active mission again leaves the menus and materials as they were.
		Click("Mision2");
		Assert.Equal("MenuMision2,Leaderboard2", Vistos(Misiones));
		Assert.Equal("MisionOff,MisionOff,MisionOn", Mats("Mision0", "Mision1", "Mision2"));
		Click("Mision0");
		Assert.Equal("MenuMision0", Vistos(Misiones));
		Assert.Equal("MisionOn,MisionOff,MisionOff", Mats("Mision0", "Mision1", "Mision2"));
	}

	[Fact]
	public void PestanasDelLeaderboardUnaEncendidaALaVez()
	{
		Juego.Cargar("Menu");
		Click("Mision1");
		string[] t = { "Leaderboard1TabDistancia", "Leaderboard1TabEnemigos" }, b = { "Leaderboard1Distancia", "Leaderboard1Enemigos" };
		Assert.Equal("TabOn,TabOff", Mats(t));
		Click(t[1]);
		// A second click on a tab that is already on changes nothing. Exactly one tab material is
		// TabOn, and only that tab's board is shown.
		Click(t[1]);
		Assert.Equal("TabOff,TabOn", Mats(t));
		Assert.Equal("Leaderboard1Enemigos", Vistos(b));
		Click(t[0]);
		Assert.Equal("TabOn,TabOff", Mats(t));
		Assert.Equal("Leaderboard1Distancia", Vistos(b));
	}

	[Fact]
	public void TutoTerminadoUnoMuestraElFinalTest()
	{
		// Only the value 1 shows BotonFinalTest; an unset key (v = 0) and the value 2 both show
		// BotonTrainingDay.
		foreach (int v in new[] { 0, 1, 2 })
		{
			Cargar("Menu", () => { if (v > 0) PlayerPrefs.SetInt("TutoTerminado", v); });
			Assert.Equal(v == 1 ? "BotonFinalTest" : "BotonTrainingDay", Vistos("BotonTrainingDay", "BotonFinalTest"));
		}
	}

	[Fact]
	public void EscapeFundeYVuelveAlMenuConUnSoloManagerJuego()
	{
		Juego.Cargar("Menu");
		GameObject juego = GameObject.Find("ManagerJuego");
		SceneManager.LoadScene("Tutorial");
		Engine.Run(0.1f);
		Input.Pressed.Add(KeyCode.Escape);
		Engine.Frame();
		// Nothing loads within 0.4 s of Escape, and Menu loads in the next 0.2 s. Afterwards the
		// ManagerJuego object from the first Menu is the only one among the roots, so it survives
		// both loads without being duplicated.
		Assert.Equal("", Cargas(0.4f));
		Assert.Equal("Menu", Cargas(0.2f));
		Engine.Frame();
		Assert.Same(juego, SceneManager.GetActiveScene().GetRootGameObjects().Single(g => g.name == "ManagerJuego"));
	}

	[Fact]
	public void SonidoAlEntrarLaMiradaYAlClicar()
	{
		Juego.Cargar("Menu");
		VRInteractiveItem b = Juego.Find<VRInteractiveItem>("Mision1");
		AudioSource over = Juego.Find<AudioSource>("Mision1SonidoOver"), click = Juego.Find<AudioSource>("Mision1SonidoClick");
		b.Over();
		Engine.Frame();
		Assert.True(over.isPlaying);
		Engine.Run(1.5f);
		Assert.False(over.isPlaying);
		b.Out();
		Engine.Frame();
		Assert.False(over.isPlaying);
		b.Over();
		Engine.Frame();
		Assert.True(over.isPlaying);
		Assert.False(click.isPlaying);
		b.Click();
		Assert.True(click.isPlaying);
	}

	static float Volumen()
	{
		float v;
		Assert.True(Juego.Find<VolumeControl>("SliderVolumen")._audioMixer.GetFloat("musicVolume", out v));
		return v;
	}

	[Fact]
	public void SliderMueveElMezcladorYLoGuarda()
	{
		Juego.Cargar("Menu");
		// A fresh start stores a musicVolume key and leaves the mixer at 0. The slider at 0.75
		// gives 10 in both the mixer and PlayerPrefs, and a stored -10 places the slider at 0.25.
		Assert.Equal(0f, Volumen());
		Assert.True(PlayerPrefs.HasKey("musicVolume"));
		Juego.Find<Slider>("SliderVolumen").normalizedValue = 0.75f;
		Assert.Equal(10f, Volumen());
		Assert.Equal(10f, PlayerPrefs.GetFloat("musicVolume"));
	}

	[Fact]
	public void VolumenGuardadoColocaElSliderYElMezclador()
	{
		Cargar("Menu", () => PlayerPrefs.SetFloat("musicVolume", -10f));
		Assert.Equal(0.25f, Juego.Find<Slider>("SliderVolumen").normalizedValue);
		Assert.Equal(-10f, Volumen());
	}

	[Fact]
	public void IdiomaCargadoSeleccionaSuBoton()
	{
		SmartCultureInfo c = LanguageManager.Instance.CurrentlyLoadedCulture;
		string antes = c.languageCode;
		// The language code is changed on the object that LanguageManager.Instance returns, and
		// put back in finally so that later tests see the code they had.
		c.languageCode = "en";
		try
		{
			Juego.Cargar("Menu");
			Assert.Same(GameObject.Find("en"), Engine.SelectedObject);
		}
		finally { c.languageCode = antes; }
	}

	[Fact]
	public void CompraEnVRPideConfirmarYSinPagoSigueBloqueada()
	{
		Juego.Cargar("Menu");
		Click("Mision1");
		// Back on the confirm panel closes it without calling the store. Confirming calls the
		// store once and turns VR off, yet with no purchase marked in BillingStore the mission
		// stays locked and no MISSION01 key is written.
		Assert.Equal(0, Compras(() =>
		{
			Click("BotonBuyMision1");
			Assert.Equal("PanelIAP", Vistos(Compra));
			Click("BotonBackIAP");
			Engine.Run(0.6f);
		}));
		Assert.Equal("PanelNormal,BotonBuyMision1", Vistos(Compra));
		Assert.True(VRSettings.enabled);
		Assert.Equal(1, Compras(() =>
		{
			Click("BotonBuyMision1");
			Click("BotonConfirmarIAP");
			Engine.Run(1.1f);
		}));
		Assert.False(VRSettings.enabled);
		Assert.Equal("PanelNormal,BotonBuyMision1", Vistos(Compra));
		Assert.False(PlayerPrefs.HasKey("MISSION01"));
	}

	/// <summary>Shows mission 1, setting its BotonBuy's sku before it starts.</summary>
	static void Mision1(string sku)
	{
		Click("Mision1");
		Juego.Find<BotonBuy>("BotonBuyMision1")._sku = sku;
		Engine.Frame();
	}

	[Fact]
	public void CompraDeLaTiendaSeGuardaBajoSuSkuYLaGuardadaDesbloquea()
	{
		// Marking MISSION02 before loading makes the store report it as owned. The unlock is
		// stored under that sku rather than under MISSION01, and a stored MISSION01 key on its own
		// also unlocks the mission.
		BillingStore.MarkBoughtForTests("MISSION02");
		Juego.Cargar("Menu");
		Mision1("MISSION02");
		Assert.Equal("PanelNormal,BotonJugarMision1", Vistos(Compra));
		Assert.Equal(1, PlayerPrefs.GetInt("MISSION02"));
		Assert.False(PlayerPrefs.HasKey("MISSION01"));
		Cargar("Menu", () => PlayerPrefs.SetInt("MISSION01", 1));
		Mision1("MISSION01");
		Assert.Equal("PanelNormal,BotonJugarMision1", Vistos(Compra));
	}

	[Fact]
	public void FueraDeVRLaCompraEmpiezaSinConfirmar()
	{
		Juego.Cargar("Menu");
		Mision1("MISSION03");
		BillingStore.MarkBoughtForTests("MISSION03");
		// With VR off, the click starts the purchase at once: the IAP panel never shows, and once
		// the store answers, the play button and the MISSION03 key appear.
		VRSettings.enabled = false;
		Assert.Equal(1, Compras(() =>
		{
			Click("BotonBuyMision1");
			Assert.Equal("PanelNormal,BotonBuyMision1", Vistos(Compra));
			Engine.Run(0.6f);
		}));
		Assert.Equal("PanelNormal,BotonJugarMision1", Vistos(Compra));
		Assert.Equal(1, PlayerPrefs.GetInt("MISSION03"));
	}

	[Fact]
	public void PruebaCompraApagaVRYCompraALosCuatroSegundos()
	{
		Juego.Cargar("PruebaIAP");
		// The PruebaIAP scene buys by itself: nothing by 3.9 s, then one store answer by 4.6 s,
		// with VR turned off.
		Assert.Equal(0, Compras(() => Engine.Run(3.9f)));
		Assert.True(VRSettings.enabled);
		Assert.Equal(1, Compras(() => Engine.Run(0.7f)));
		Assert.False(VRSettings.enabled);
		Assert.Equal("PanelNormal", Vistos("PanelNormal", "PanelIAP"));
	}

	static string Tex(Renderer r)
	{
		Texture t = r.material.GetTexture("_MainTex");
		// An absent texture reads as an empty name, so "//" from Resumen means no icon, no screen
		// texture and no text.
		return t == null ? "" : t.name;
	}

	/// <summary>The summary's icon texture, screen texture and texts shown.</summary>
	static string Resumen()
	{
		EscenaMuerte e = Juego.Find<EscenaMuerte>("EscenaMuerte");
		return Tex(e._iconRenderer) + "/" + Tex(e._renderer) + "/" + Vistos(Textos);
	}

	[Fact]
	public void ResumenMuestraTotalesMejorasYLuegoRecord()
	{
		Juego.Cargar("Muerte");
		string[] t = { "TextoMonedas", "TextoEnemigos", "TextoDistancia", "TextoDistanciaRecord", "Rank" };
		// The expected totals are 120 coins, 14 enemies and 2345 m, against a best of 0 m and a
		// rank of 0.
		Assert.Equal("120,14,2345 m,0 m,0", string.Join(",", t.Select(n => Juego.Find<TextMesh>(n).text)));
		// Over 8 s the summary goes from blank to FinPartida, then to the energy upgrade, then to
		// the new-record icon and text. The mask animator receives Cerrado, Abrir and two Esconde
		// triggers, and the upgrade flags end as three false values.
		Assert.Equal("//|FinPartida//|EnergyMejora//TextoEnergyMejora|NewRecordIcon//TextoNewRecord", Seguir(8, Resumen));
		Assert.True(Activo("TapToPlay"));
		Assert.Equal("Cerrado,Abrir,Esconde,Esconde", string.Join(",", Juego.Find<Animator>("Mascara").triggers));
		Assert.Equal(new bool[3], Muerte.instance._mejorasConseguidas);
	}

	/// <summary>The Muerte scene with a run without upgrades, a stored best distance and rank 5.</summary>
	static EscenaMuerte Partida(float record)
	{
		// Written between the build and Start: the best distance, a rank of 5 and an upgrade list
		// with none set.
		Cargar("Muerte", () =>
		{
			PlayerPrefs.SetFloat("Mision1Distance", record);
			PlayerPrefs.SetInt("Mision1DistanceRank", 5);
			Juego.Find<Muerte>("Muerte")._mejorasConseguidas = new bool[3];
		});
		return Juego.Find<EscenaMuerte>("EscenaMuerte");
	}

	[Fact]
	public void RecordIgualadoSinMejorasYDespuesElRankMejorado()
	{
		EscenaMuerte e = Partida(2345.6f);
		// A stored best of 2345.6 against a run shown as 2345 m still counts as a new record.
		// Ranking 3 against the stored 5 adds NewRank, shows "3" and scales the rank text to 1.5
		// (checked to four decimals). Ranking 1 then turns it into BestRank.
		e.ActualizaRanking(3);
		Assert.Equal("//|FinPartida//|NewRecordIcon/NewRecord/TextoNewRecord|NewRank/NewRecord/TextoNewRank", Seguir(6, Resumen));
		Assert.Equal("3", e._rank.text);
		Assert.Equal(1.5f, e._rank.transform.localScale.x, 4);
		e.ActualizaRanking(1);
		Assert.Equal("NewRank/NewRecord/TextoNewRank|BestRank/NewRecord/TextoBestRank", Seguir(1, Resumen));
		Assert.Equal("1", e._rank.text);
	}

	[Fact]
	public void FalloSinRecordNiRank()
	{
		EscenaMuerte e = Partida(9999f);
		// Against a best of 9999 the run fails. The failure sound plays by 0.6 s, the best
		// distance and the stored rank 5 stay shown even though 2 was passed, and TapToPlay still
		// appears.
		e.ActualizaRanking(2);
		Engine.Run(0.6f);
		Assert.True(e._audioFailure.isPlaying);
		Assert.Equal("/SystemFailure/TextoSystemFailure", Seguir(8, Resumen));
		Assert.Equal("9999 m", e._textoDistanciaRecord.text);
		Assert.Equal("5", e._rank.text);
		Assert.True(Activo("TapToPlay"));
	}

	/// <summary>Touchpad strokes (x0, y0, x1, y1 each) in the Tutorial: its DaydreamInput events, the swipe on release.</summary>
	static string Gestos(params float[] p)
	{
		Juego.Cargar("Tutorial");
		DaydreamInput d = Juego.Find<DaydreamInput>("DaydreamInput");
		List<string> l = new List<string>();
		d.OnDown += () => l.Add("down");
		d.OnUp += () => l.Add("up");
		// Swipes are counted only on the release frame, when GvrController.TouchUp is set, so one
		// stroke gives at most one direction.
		d.OnSwipe += s => { if (GvrController.TouchUp) l.Add(s.ToString()); };
		// Each stroke is a press at (x0, y0), one frame held, then a release at (x1, y1), with the
		// press and the release each on its own frame.
		for (int i = 0; i < p.Length; i += 4)
		{
			Toque(p[i], p[i + 1], true);
			Engine.Frame();
			Toque(p[i + 2], p[i + 3], false);
		}
		return string.Join(",", l);
	}

	static void Toque(float x, float y, bool abajo)
	{
		GvrController.TouchPos = new Vector2(x, y);
		GvrController.TouchDown = abajo;
		GvrController.TouchUp = !abajo;
		Engine.Frame();
		// Press and release are one-frame edges. They are cleared after the frame, so the next
		// frame sees the finger neither pressed nor released.
		GvrController.TouchDown = GvrController.TouchUp = false;
	}

	[Fact]
	public void SwipeArribaConDownYUp()
	{
		// A rise in y from 0.2 to 0.8 is reported as UP.
		Assert.Equal("down,UP,up", Gestos(0.5f, 0.2f, 0.5f, 0.8f));
	}

	[Fact]
	public void SwipesEnCadaDireccionYToquesSinDireccion()
	{
		// Falling y gives DOWN and rising x gives RIGHT. An equal move on both axes, (0.2, 0.2) to
		// (0.8, 0.8), gives NONE, and so does no move at all.
		Assert.Equal("down,DOWN,up,down,RIGHT,up,down,LEFT,up,down,NONE,up,down,NONE,up",
			Gestos(0.5f, 0.8f, 0.5f, 0.2f, 0.2f, 0.5f, 0.8f, 0.5f, 0.8f, 0.5f, 0.2f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.2f, 0.2f, 0.8f, 0.8f));
	}

	[Fact]
	public void InicioDeSesionALosCincoSegundosRechazadoYCierre()
	{
		System.IO.StringWriter w = new System.IO.StringWriter();
		System.IO.TextWriter o = System.Console.Out;
		// Output written to the console is captured here, and the original writer is restored in
		// finally.
		System.Console.SetOut(w);
		try
		{
			Juego.Cargar("Menu");
			Assert.IsType<PlayGamesPlatform>(Social.Active);
			Engine.Run(4.9f);
			Assert.Equal("", w.ToString());
			// Nothing is printed in the first 4.9 s. By 5.1 s the sign-in has failed and an empty
			// user name has been printed, and the close button then signs out.
			Engine.Run(0.2f);
			Juego.Find<Button>("BotonCerrarSesion").onClick.Invoke();
			Assert.Equal("Login failed|Nombre de usuario: |Signed out", w.ToString().TrimEnd().Replace(System.Environment.NewLine, "|"));
		}
		finally { System.Console.SetOut(o); }
	}
}
