using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Utils;

/// <summary>
/// The level scenes: the tutorial's endless track, the final test with forks, obstacles and missiles,
/// and the occupancy editor.
/// </summary>
public static partial class Escenas
{
	/// <summary>
	/// Masks below shift these: 1 &lt;&lt; 8 = 256 for the player, 1 &lt;&lt; 9 = 512 for enemies.
	/// </summary>
	const int CapaPlayer = 8, CapaEnemigo = 9;

	/// <summary>
	/// The tutorial: two blocks alternating on a four-slot track, with the touchpad input echoed by
	/// the host.
	/// </summary>
	public static void Tutorial()
	{
		StatePatternCompi compi;
		PlayerControl player = NivelComunes(out compi);
		Objeto("DaydreamInput", null, Vector3.zero).AddComponent<DaydreamInput>();

		// Each block chooses the other one (a prefab naming itself would clone the live block).
		Bloque largo = NivelBloqueTuto("BloqueLargo", 120), corto = NivelBloqueTuto("BloqueCorto", 80);
		// With a single choice of weight 1, long and short always alternate: 120 m, 80 m, 120 m,
		// and so on.
		largo._posiblesBloques = new[] { corto };
		largo._probabilidades = new float[] { 1 };
		corto._posiblesBloques = new[] { largo };
		corto._probabilidades = new float[] { 1 };

		CintaTransportadora cinta = Objeto("Cinta", null, Vector3.zero).AddComponent<CintaTransportadora>();
		cinta._BloquesIniciales = new[] { largo, corto };
		cinta._player = player.gameObject;
		cinta._compi = compi;
		cinta._numeroBloques = 4;
		cinta._tiempoVida = 5;
	}

	public static void FinalTest()
	{
		// Difficulty 1 selects the second entry of every weight pair below.
		Objeto("ManagerDificultad", null, Vector3.zero).AddComponent<ManagerDificultad>()._dificultad = 1;
		Objeto("F3DPool", null, Vector3.zero).AddComponent<F3DPool>();
		StatePatternCompi compi;
		PlayerControl player = NivelComunes(out compi);

		GameObject explosion = Engine.Prefab("Explosion");
		Obstaculo roca = NivelRoca();
		GameObject terrestre = Engine.Prefab("Misil_terrestre");
		// The ground missile fills one grid cell, its origin.
		terrestre.AddComponent<Obstaculo>().ocupacion = new List<Vector3> { Vector3.zero };
		GameObject cohete = Objeto("MisilRecto", terrestre, Vector3.zero);
		// Faces -z, back toward the player.
		cohete.transform.localRotation = Quaternion.LookRotation(-Vector3.forward);
		cohete.layer = CapaEnemigo;
		cohete.AddComponent<Collider>().radius = 1;
		MisilRecto recto = cohete.AddComponent<MisilRecto>();
		recto._velocidadKMHMin = 110;
		recto._velocidadKMHMax = 170;
		recto._layerMask = 1 << CapaPlayer;
		recto._explosionFX = explosion;
		// The order matters: NivelGeneradores weights by index, with the rock first and the ground
		// missile second.
		Obstaculo[] obstaculos = { roca, terrestre.GetComponent<Obstaculo>() };
		// Homing missiles at 150 and 220 km/h.
		Transform[] misiles = { NivelMisil("Misil", 150, explosion), NivelMisil("MisilRapido", 220, explosion) };

		BloqueSimple a = NivelSimple("BloqueSimpleA", obstaculos, misiles);
		BloqueSimple b = NivelSimple("BloqueSimpleB", obstaculos, misiles);
		// MisilRecto needs a BloqueSimple above it: the fork gets rocks only.
		BloqueBifurcacion bif = NivelBifurcacion();
		NivelGeneradores(bif.gameObject, new[] { roca }, misiles);
		// Weights at difficulty 0 and 1: at 1, B always leads to the fork, so one comes every two or three blocks.
		a._posiblesBloques = new BloquePadre[] { b, bif };
		a._probabilidades = new float[] { 2, 1 };
		// Per candidate, a weight at difficulty 0 then 1. At difficulty 1, a picks b three times
		// in four.
		a._multiprobabilidades = new[] { new BloqueProbabilidad(new float[] { 2, 3 }), new BloqueProbabilidad(new float[] { 1, 1 }) };
		b._posiblesBloques = new BloquePadre[] { a, bif };
		b._probabilidades = new float[] { 1, 1 };
		b._multiprobabilidades = new[] { new BloqueProbabilidad(new float[] { 1, 0 }), new BloqueProbabilidad(new float[] { 1, 1 }) };
		// The fork has no difficulty weights: it goes to a two times in three.
		bif._posiblesBloques = new BloquePadre[] { a, b };
		bif._probabilidades = new float[] { 2, 1 };

		CintaTransportadoraBifurcacion cinta = Objeto("Cinta", null, Vector3.zero).AddComponent<CintaTransportadoraBifurcacion>();
		cinta._BloquesIniciales = new BloquePadre[] { a, b };
		cinta._player = player.gameObject;
		cinta._compi = compi;
		// Three slots: a rebuild from a fork always refills both others.
		cinta._numeroBloques = 3;
		cinta._tiempoVida = 5;

		// The target is 115 m ahead of the missile. At 300 km/h (about 83.3 m/s) that is about 1.4
		// s in a straight line.
		GameObject objetivo = Objeto("Objetivo", null, new Vector3(10, 2, 120));
		objetivo.layer = CapaEnemigo;
		objetivo.AddComponent<Collider>().radius = 2;
		MisilDePlayer misil = Objeto("MisilDePlayer", null, new Vector3(10, 2, 5)).AddComponent<MisilDePlayer>();
		misil._velocidadKMH = 300;
		misil._alignSpeed = 2;
		misil._layerMask = 1 << CapaEnemigo;
		misil._explosionFX = explosion;
		misil._target = objetivo.transform;
	}

	public static void EditorOcupacion()
	{
		Objeto("ManagerDificultad", null, Vector3.zero).AddComponent<ManagerDificultad>();
		Obstaculo roca = NivelRoca();
		GameObject obstaculo = Objeto("Obstaculo", null, Vector3.zero);
		// The rock's cell list is copied, so the editor's changes do not reach the rock prefab.
		obstaculo.AddComponent<Obstaculo>().ocupacion = new List<Vector3>(roca.ocupacion);
		CreadorMatrizOcupacion creador = obstaculo.AddComponent<CreadorMatrizOcupacion>();
		// The bounds from (-1,0,0) to (2,1,1) cover the rock's three cells.
		creador._dimensionesMin = new Vector3(-1, 0, 0);
		creador._dimensionesMax = new Vector3(2, 1, 1);
		creador._dimensionesEscala = new Vector3(2, 2, 2);
		creador._esferaOcupacion = Engine.Prefab("EsferaOcupacion").AddComponent<EsferaOcupacion>();

		MatrizGeneracionAleatoria matriz = NivelMatriz(null, new Vector3(10, 0, 0), new Vector3(3, 2, 2), new Vector3(2, 2, 2));
		GeneradorObstaculoEnEspacio generador = Objeto("Generador", matriz.gameObject, Vector3.zero).AddComponent<GeneradorObstaculoEnEspacio>();
		generador._limiteMaxRango = new Vector3(2, 1, 1);
		generador._posiblesElementos = new[] { roca };
		generador._probabilidades = new float[] { 1 };
	}

	/// <summary>Managers, player (with its camera), companion and the back key, shared by both levels.</summary>
	static PlayerControl NivelComunes(out StatePatternCompi compi)
	{
		ManagerReferencias referencias = Objeto("ManagerReferencias", null, Vector3.zero).AddComponent<ManagerReferencias>();
		GameObject player = Objeto("Player", null, Vector3.zero);
		player.layer = CapaPlayer;
		player.AddComponent<Collider>().radius = 3.5f;
		referencias._playerControl = player.AddComponent<PlayerControl>();
		referencias._playerControl._velocidadKMH = 100;
		// The camera rides one unit above the player, as its child.
		referencias._cameraFade = Objeto("Camara", player, new Vector3(0, 1, 0)).AddComponent<VRCameraFade>();
		compi = Objeto("Compi", null, new Vector3(0, 3, 8)).AddComponent<StatePatternCompi>();
		compi._velocidad = 30;
		Objeto("VolverMenu", null, Vector3.zero).AddComponent<VolverMenu>();
		return referencias._playerControl;
	}

	/// <summary>Route points under a new child of the block, each linked to the next, the last to none.</summary>
	static RutaTarget[] NivelRuta(GameObject bloque, string nombre, params Vector3[] puntos)
	{
		GameObject ruta = Objeto(nombre, bloque, Vector3.zero);
		RutaTarget[] targets = new RutaTarget[puntos.Length];
		for (int i = 0; i < puntos.Length; i++)
		{
			targets[i] = Objeto(nombre + i, ruta, puntos[i]).AddComponent<RutaTarget>();
			if (i > 0) targets[i - 1]._nextTarget = targets[i];
		}
		return targets;
	}

	static Bloque NivelBloqueTuto(string nombre, float largo)
	{
		GameObject bloque = Engine.Prefab(nombre);
		// The points sit at 25, 60 and 90 % of the length. For 120 m that gives z 30, 72 and 108.
		NivelRuta(bloque, "RutaCompi", new Vector3(-3, 3, largo * 0.25f), new Vector3(3, 3, largo * 0.6f), new Vector3(0, 3, largo * 0.9f));
		// Next marks the block's end, where the following block is placed.
		Objeto("Next", bloque, new Vector3(0, 0, largo));
		return bloque.AddComponent<Bloque>();
	}

	static Obstaculo NivelRoca()
	{
		Obstaculo roca = Engine.Prefab("Roca").AddComponent<Obstaculo>();
		// The rock fills three cells: its origin, the one to the right, and the one above.
		roca.ocupacion = new List<Vector3> { Vector3.zero, Vector3.right, Vector3.up };
		return roca;
	}

	static Transform NivelMisil(string nombre, float kmh, GameObject explosion)
	{
		Misil misil = Engine.Prefab(nombre).AddComponent<Misil>();
		misil._velocidadKMH = kmh;
		misil._alignSpeed = 4;
		misil._layerMask = 1 << CapaPlayer;
		misil._explosionFX = explosion;
		return misil.transform;
	}

	static MatrizGeneracionAleatoria NivelMatriz(GameObject padre, Vector3 posicion, Vector3 dimensiones, Vector3 escala)
	{
		MatrizGeneracionAleatoria matriz = Objeto("Matriz", padre, posicion).AddComponent<MatrizGeneracionAleatoria>();
		matriz._dimensiones = dimensiones;
		matriz._dimensionesEscala = escala;
		return matriz;
	}

	/// <summary>A 100 m block: route, exit and its obstacles and homing missiles.</summary>
	static BloqueSimple NivelSimple(string nombre, Obstaculo[] obstaculos, Transform[] misiles)
	{
		GameObject bloque = Engine.Prefab(nombre);
		BloqueSimple simple = bloque.AddComponent<BloqueSimple>();
		RutaTarget[] ruta = NivelRuta(bloque, "RutaCompi", new Vector3(-3, 3, 25), new Vector3(3, 3, 60), new Vector3(0, 3, 90));
		simple._primerRuta = ruta[0];
		simple._ultimoRuta = ruta[2];
		simple._nextPoint = Objeto("Next", bloque, new Vector3(0, 0, 100)).transform;
		NivelGeneradores(bloque, obstaculos, misiles);
		return simple;
	}

	/// <summary>An obstacle grid (cells x -3, 0, 3; y 0, 4; z 20 to 80; obstacles placed on the lower row, the player's) and homing missile spawners facing the player.</summary>
	static void NivelGeneradores(GameObject bloque, Obstaculo[] obstaculos, Transform[] misiles)
	{
		GameObject matriz = NivelMatriz(bloque, new Vector3(-3, 0, 20), new Vector3(3, 2, 4), new Vector3(3, 4, 20)).gameObject;
		for (int i = 0; i < 3; i++)
		{
			GeneradorObstaculoEnEspacio espacio = Objeto("GeneradorEspacio" + i, matriz, Vector3.zero).AddComponent<GeneradorObstaculoEnEspacio>();
			// The y limit of 0 keeps obstacles on the lower row.
			espacio._limiteMaxRango = new Vector3(2, 0, 3);
			// Each generator gets its own copy of the array.
			espacio._posiblesElementos = (Obstaculo[])obstaculos.Clone();
			// Rock 2 then 1, Misil_terrestre 1 then 2, at difficulty 0 then 1.
			espacio._probabilidades = new float[obstaculos.Length];
			espacio._multiprobabilidades = new ElementoProbabilidad[obstaculos.Length];
			for (int j = 0; j < obstaculos.Length; j++)
			{
				// Weights 2 - j assume at most two obstacles. The fork's single rock gets weight
				// 2, and 2 then 1 by difficulty.
				espacio._probabilidades[j] = 2 - j;
				espacio._multiprobabilidades[j] = new ElementoProbabilidad(new float[] { 2 - j, 1 + j });
			}
			// The gap chance falls from 25 to 10 as difficulty rises.
			espacio._probabilidadDeHueco = 25;
			espacio._probabilidadesDeHueco = new float[] { 25, 10 };
		}
		// (3,0,60) from the grid's origin (-3,0,20) is (0,0,80) in the block: cell (1,0,3) at cell
		// sizes 3 and 20.
		GeneradorObstaculoEnPuntoConcreto punto = Objeto("GeneradorPunto", matriz, new Vector3(3, 0, 60)).AddComponent<GeneradorObstaculoEnPuntoConcreto>();
		punto._posicionEnMatriz = new Vector3(1, 0, 3);
		punto._posiblesElementos = new[] { obstaculos[0] };
		punto._probabilidades = new float[] { 1 };
		punto._probabilidadDeHueco = 20;

		// Spawners face -z, toward the oncoming player.
		Quaternion atras = Quaternion.LookRotation(-Vector3.forward);
		GeneradorSinOcupacion libre = Objeto("GeneradorMisiles", bloque, new Vector3(6, 6, 95)).AddComponent<GeneradorSinOcupacion>();
		libre.transform.localRotation = atras;
		libre._posiblesElementos = (Transform[])misiles.Clone();
		libre._probabilidades = new float[] { 1, 1 };
		// At difficulty 1 the fast missile comes three times in four.
		libre._multiprobabilidades = new[] { new ElementoProbabilidad(new float[] { 1, 1 }), new ElementoProbabilidad(new float[] { 1, 3 }) };
		libre._probabilidadDeHueco = 30;
		GeneradorIntermitente rafaga = Objeto("GeneradorIntermitente", bloque, new Vector3(-6, 6, 95)).AddComponent<GeneradorIntermitente>();
		rafaga.transform.localRotation = atras;
		rafaga._posiblesElementos = new[] { misiles[0] };
		rafaga._probabilidades = new float[] { 1 };
		// A burst fires every 1.5 to 3 s, starting 200 m away.
		rafaga._tiempoEntreGeneraciones = new Vector2(1.5f, 3);
		rafaga._distanciaInicio = 200;
	}

	/// <summary>A 100 m fork: a common route, then a left branch (x -30) and a straight one (x 0).</summary>
	static BloqueBifurcacion NivelBifurcacion()
	{
		GameObject bloque = Engine.Prefab("BloqueBifurcacion");
		BloqueBifurcacion bif = bloque.AddComponent<BloqueBifurcacion>();
		RutaTarget[] comun = NivelRuta(bloque, "RutaCompi", new Vector3(0, 3, 15), new Vector3(0, 3, 52));
		RutaTarget[] izquierda = NivelRuta(bloque, "RutaIzquierda", new Vector3(-10, 3, 62), new Vector3(-25, 3, 80), new Vector3(-30, 3, 95));
		RutaTarget[] recta = NivelRuta(bloque, "RutaRecta", new Vector3(3, 3, 62), new Vector3(-3, 3, 80), new Vector3(0, 3, 95));
		bif._primerRuta = comun[0];
		// The common route ends at z 52, before both branches start at z 62.
		bif._targetAntesBifurcacion = bif._ultimoRuta = comun[1];
		// The parents of the first points are the route objects themselves.
		bif._rutasBifurcacion = new[] { izquierda[0].transform.parent, recta[0].transform.parent };
		bif._bifurcacionPoints = new[] { Objeto("BifurcacionIzquierda", bloque, new Vector3(-30, 0, 70)).transform, Objeto("BifurcacionRecta", bloque, new Vector3(0, 0, 70)).transform };
		bif._nextPoints = new[] { Objeto("NextIzquierda", bloque, new Vector3(-30, 0, 100)).transform, Objeto("NextRecta", bloque, new Vector3(0, 0, 100)).transform };
		// The straight exit is the default next point.
		bif._nextPoint = bif._nextPoints[1];
		return bif;
	}
}
