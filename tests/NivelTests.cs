/*
 * Tests level generation and missiles by driving Unity scenes through a stepped engine. Each test
 * either loads a named scene (Juego.Cargar, or Antes to edit fields before the scene wakes) or
 * builds a minimal arena by hand (Arena plus the Go, Roca, Gen and Matriz helpers). It then
 * advances frames or seconds and checks fields and children: block chaining on the conveyor, fork
 * handling, weighted picks by difficulty, obstacle occupancy cells, the companion's route and
 * missile behaviour. Arena and Antes seed Random, so the weighted choices they lead to repeat from
 * run to run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NivelTests
{
	/// <summary>
	/// Records every damage value in arrival order, so tests can assert exact amounts, a single
	/// hit, or no hit at all.
	/// </summary>
	public class Diana : MonoBehaviour, iDamageable
	{
		public List<float> danos = new List<float>();
		public void RecibeDamage(float damage, Vector3 impactPoint) { danos.Add(damage); }
	}

	/// <summary>
	/// Looked up by name on each access, so it follows whichever scene is currently loaded.
	/// </summary>
	static Transform Player { get { return Juego.Find<PlayerControl>("Player").transform; } }
	static CintaTransportadoraBifurcacion CintaBifurcacion { get { return Juego.Find<CintaTransportadoraBifurcacion>("Cinta"); } }

	/// <summary>
	/// Passes only when the distance is strictly below t; the default is 0.05, and the failure
	/// message shows both vectors.
	/// </summary>
	static void Cerca(Vector3 a, Vector3 b, float t = 0.05f) { Assert.True(Vector3.Distance(a, b) < t, a + " != " + b); }

	static GameObject Go(string n, Vector3 p, Component padre = null)
	{
		GameObject g = new GameObject(n);
		// The object is parented before its position is set, so p is always a world position
		// whatever the parent's transform.
		if (padre != null) g.transform.parent = padre.transform;
		g.transform.position = p;
		return g;
	}

	/// <summary>
	/// Only root objects with an exact name match are returned; the pooled explosions are found
	/// this way as "Explosion(Clone)".
	/// </summary>
	static IEnumerable<GameObject> Raices(string n) { return SceneManager.GetActiveScene().GetRootGameObjects().Where(g => g.name == n); }

	// The scene built but not yet awake, so its fields can be changed first.
	static void Antes(string e)
	{
		// The engine is reset and the seed fixed before the scene is registered and loaded, so the
		// scene starts from an empty engine with seed 1.
		Engine.Reset();
		Random.InitState(1);
		Escenas.Registrar();
		SceneManager.LoadScene(e);
		Engine.Frame();
	}

	// Player flying +z (layer 8, hit target), references, difficulty and pool.
	static Diana Arena(int semilla = 1, int dif = 0)
	{
		Engine.Reset();
		Random.InitState(semilla);
		Go("MD", Vector3.zero).AddComponent<ManagerDificultad>()._dificultad = dif;
		Go("Pool", Vector3.zero).AddComponent<F3DPool>();
		GameObject p = Go("Player", Vector3.zero);
		// Layer 8 is the only layer in the mask that NuevoMisil gives its missiles.
		p.layer = 8;
		p.AddComponent<Collider>().radius = 3.5f;
		ManagerReferencias r = Go("Ref", Vector3.zero).AddComponent<ManagerReferencias>();
		// The PlayerControl is stored in ManagerReferencias before the first frame runs, with a
		// speed of 100 km/h.
		r._playerControl = p.AddComponent<PlayerControl>();
		r._playerControl._velocidadKMH = 100;
		return p.AddComponent<Diana>();
	}

	static Obstaculo Roca()
	{
		// The rock covers three cells relative to its own: itself, one step in +x and one step in
		// +y.
		Obstaculo r = Engine.Prefab("Roca").AddComponent<Obstaculo>();
		r.ocupacion = new List<Vector3> { Vector3.zero, Vector3.right, Vector3.up };
		return r;
	}

	/// <summary>
	/// Creates a generator as a child of the matrix at the matrix origin, with the single element o
	/// at weight 1, so the element choice is fixed.
	/// </summary>
	static T Gen<T>(MatrizGeneracionAleatoria m, Obstaculo o) where T : IGenerador
	{
		T g = Go("G", m.transform.position, m).AddComponent<T>();
		g._posiblesElementos = new[] { o };
		g._probabilidades = new float[] { 1 };
		return g;
	}

	static MatrizGeneracionAleatoria Matriz(Vector3 dim)
	{
		MatrizGeneracionAleatoria m = Go("M", Vector3.zero).AddComponent<MatrizGeneracionAleatoria>();
		m._dimensiones = dim;
		return m;
	}

	static void Cadena(IList<BloquePadre> b)
	{
		// For every consecutive pair, the end point of one block must coincide with the position
		// of the next. Null entries would throw here, so callers filter them out where slots can
		// be empty.
		for (int i = 1; i < b.Count; i++) Cerca(b[i - 1]._nextPoint.position, b[i].transform.position);
	}

	[Fact]
	public void CintaInfinitaEncadenaYMantieneBloquesDelante()
	{
		Juego.Cargar("Tutorial");
		Transform cinta = GameObject.Find("Cinta").transform, p = Player;
		Bloque[] b = cinta.GetComponentsInChildren<Bloque>();
		Assert.Equal(4, b.Length);
		GameObject primero = b[0].gameObject;
		float creado = 0, muerto = 0;
		for (int f = 0; f < 60 * 25; f++)
		{
			Engine.Frame();
			// Blocks are re-sorted by z each frame because children come in no guaranteed order.
			b = cinta.GetComponentsInChildren<Bloque>().OrderBy(x => x.transform.position.z).ToArray();
			for (int i = 1; i < b.Length; i++)
			{
				Cerca(b[i - 1]._nextPoint.position, b[i].transform.position);
				Assert.NotEqual(b[i - 1].name, b[i].name);
			}
			// The end of the last block must always stay more than 250 units ahead of the player.
			Assert.True(b.Last()._nextPoint.position.z - p.position.z > 250, "pocos bloques delante en z " + p.position.z);
			if (creado == 0 && b.Length > 4)
			{
				creado = Time.time;
				// The first block beyond the initial four must appear while the player is between
				// z 94 and 96.
				Assert.InRange(p.position.z, 94f, 96f);
			}
			if (muerto == 0 && primero == null) muerto = Time.time;
		}
		// The first original block must be destroyed about 5 seconds (±0.1) after that first new
		// block appeared.
		Assert.InRange(muerto - creado, 4.9f, 5.1f);
	}

	[Fact]
	public void CintaConBifurcacionSeDetieneYSigueLaRama()
	{
		Juego.Cargar("FinalTest");
		Engine.Frame();
		CintaTransportadoraBifurcacion c = CintaBifurcacion;
		BloquePadre[] b = c._MisBloques.Where(x => x != null).ToArray();
		Cadena(b);
		// After one frame the conveyor is already forking, and its tail slot holds a
		// BloqueBifurcacion.
		Assert.True(c._bifurcando);
		BloqueBifurcacion f = Assert.IsType<BloqueBifurcacion>(c._MisBloques[c._indiceUltimo]);
		// A "BloqueSimpleB" clone may only be followed by the fork itself.
		for (int i = 1; i < b.Length; i++) Assert.True(b[i - 1].name != "BloqueSimpleB(Clone)" || b[i] == f);
		int hijos = c.transform.childCount;
		// While the fork moves forward to slot 0 (at most 900 frames), the child count must not
		// change, so no blocks are added or removed in that time.
		for (int i = 0; i < 900 && c._MisBloques[0] != f; i++, Engine.Frame()) Assert.Equal(hijos, c.transform.childCount);
		Assert.Same(f, c._MisBloques[0]);
		// By the time the fork reaches slot 0, its second fork point lies between 24 and 25.5
		// units ahead of the player.
		Assert.InRange(f._bifurcacionPoints[1].position.z - Player.position.z, 24, 25.5f);
		Assert.Equal("NextRecta", f._nextPoint.name);
		Engine.Run(0.1f);
		Cadena(c._MisBloques);
		// The loop waits, for at most 900 frames, until a different fork becomes the tail, which
		// shows that forking resumes after this one is passed.
		for (int i = 0; i < 900 && (c._MisBloques[c._indiceUltimo] == f || !(c._MisBloques[c._indiceUltimo] is BloqueBifurcacion)); i++) Engine.Frame();
		Assert.IsType<BloqueBifurcacion>(c._MisBloques[c._indiceUltimo]);
		Assert.True(c._bifurcando);
	}

	[Fact]
	public void BifurcacionEnMedioEsLaColaYSeTomaLaRamaIzquierda()
	{
		Antes("FinalTest");
		CintaTransportadoraBifurcacion c = CintaBifurcacion;
		// Before the scene wakes, only the second initial block is kept, so that the fork ends up
		// in the middle of the chain.
		c._BloquesIniciales = new[] { c._BloquesIniciales[1] };
		Engine.Run(0.1f);
		StatePatternCompi compi = Juego.Find<StatePatternCompi>("Compi");
		BloqueBifurcacion f = (BloqueBifurcacion)c._MisBloques[1];
		Assert.Equal(1, c._indiceUltimo);
		// Moving the player to x = -30 must make the fork choose its left exit, and the next block
		// must be placed at exactly x = -30.
		Player.position = new Vector3(-30, 0, Player.position.z);
		Engine.Run(6);
		Assert.Same(f, c._MisBloques[0]);
		Assert.Equal("NextIzquierda", f._nextPoint.name);
		Cadena(c._MisBloques);
		Assert.Equal(-30f, c._MisBloques[2].transform.position.x);
		RutaTarget izq = f._rutasBifurcacion[0].GetChild(0).GetComponent<RutaTarget>();
		// The companion's route is relinked through the left branch: the target before the fork
		// leads into that branch, and the branch's last target leads to the next block's first
		// route point.
		Assert.Same(izq, f._targetAntesBifurcacion._nextTarget);
		Assert.Same(c._MisBloques[1].GetPrimeroRuta(), f._ultimoRuta._nextTarget);
		bool paso = false;
		// Within 180 frames the companion must reach the fork's last route target (closer than
		// 0.01).
		for (int i = 0; i < 180 && !paso; i++, Engine.Frame()) paso = Vector3.Distance(compi.transform.position, f._ultimoRuta.transform.position) < 0.01f;
		Assert.True(paso);
	}

	[Fact]
	public void DetenerCreacionYStartManual()
	{
		Antes("FinalTest");
		CintaTransportadoraBifurcacion c = CintaBifurcacion;
		// Turning off creation at start before the first frame means no blocks exist after a full
		// second.
		c._crearAlInicio = false;
		Engine.Run(1);
		Assert.Equal(0, c.transform.childCount);
		c.transform.position = new Vector3(0, 0, 50);
		// StartManual builds from the conveyor's current position, so the first block must sit
		// exactly at (0, 0, 50).
		c.StartManual();
		Engine.Run(0.1f);
		Assert.Equal(new Vector3(0, 0, 50), c._MisBloques[0].transform.position);
		Cadena(c._MisBloques.Where(x => x != null).ToList());
		Assert.Same(c._MisBloques[0].GetPrimeroRuta(), Juego.Find<StatePatternCompi>("Compi")._nextTarget);
		// After DetenerCreacion, all blocks are gone within 1.1 seconds, and moving the player
		// 1000 units ahead still creates none.
		c.DetenerCreacion();
		Engine.Run(1.1f);
		Assert.Equal(0, c.transform.childCount);
		Player.position = new Vector3(0, 0, 1000);
		Engine.Run(0.5f);
		Assert.Equal(0, c.transform.childCount);
	}

	[Fact]
	public void PesosTodosACeroEligenElUltimo()
	{
		// With difficulty 1, each per-difficulty weight row gives 0 to both candidates, as do the
		// plain weight arrays below, so every generator must pick its last candidate.
		Arena(dif: 1);
		BloquePadre[] dos = { Engine.Prefab("A").AddComponent<BloqueSimple>(), Engine.Prefab("B").AddComponent<BloqueSimple>() };
		BloqueSimple s = Go("S", Vector3.zero).AddComponent<BloqueSimple>();
		s._posiblesBloques = dos;
		s._probabilidades = new float[] { 1, 1 };
		s._multiprobabilidades = new[] { new BloqueProbabilidad(new float[] { 1, 0 }), new BloqueProbabilidad(new float[] { 1, 0 }) };
		BloqueBifurcacion f = Go("F", Vector3.zero).AddComponent<BloqueBifurcacion>();
		f._posiblesBloques = dos;
		f._probabilidades = new float[] { 0, 0 };
		Bloque b = Go("B", Vector3.zero).AddComponent<Bloque>();
		b._posiblesBloques = new[] { Engine.Prefab("C").AddComponent<Bloque>(), Engine.Prefab("D").AddComponent<Bloque>() };
		b._probabilidades = new float[] { 0, 0 };
		GeneradorSinOcupacion g = Go("G", Vector3.zero).AddComponent<GeneradorSinOcupacion>();
		g._posiblesElementos = new[] { Engine.Prefab("X").transform, Engine.Prefab("Y").transform };
		g._multiprobabilidades = new[] { new ElementoProbabilidad(new float[] { 1, 0 }), new ElementoProbabilidad(new float[] { 1, 0 }) };
		// With _probabilidadDeHueco at 100, Generar must produce a child, and that child is the
		// last element, "Y".
		g._probabilidadDeHueco = 100;
		Engine.Frame();
		Assert.Same(dos[1], s.getBloqueSiguiente());
		Assert.Same(dos[1], f.getBloqueSiguiente());
		Assert.Same(b._posiblesBloques[1], b.getBloqueSiguiente());
		g.Generar();
		Assert.Equal("Y(Clone)", g.transform.GetChild(0).name);
	}

	[Fact]
	public void CompiVuelaLaRutaEnOrden()
	{
		Juego.Cargar("Tutorial");
		StatePatternCompi compi = Juego.Find<StatePatternCompi>("Compi");
		List<RutaTarget> ruta = new List<RutaTarget>();
		for (RutaTarget r = compi._nextTarget; r != null; r = r._nextTarget) ruta.Add(r);
		// The initial route has 12 targets, and their z values are strictly increasing.
		Assert.Equal(12, ruta.Count);
		for (int i = 1; i < 12; i++) Assert.True(ruta[i].transform.position.z > ruta[i - 1].transform.position.z);
		List<RutaTarget> vistos = new List<RutaTarget> { compi._nextTarget };
		for (int f = 0; f < 60 * 15; f++)
		{
			Engine.Frame();
			// Nothing is checked until the companion switches targets; at each switch, the new
			// target must be the old one's successor, and the companion must be within 1 unit of
			// the old one.
			if (compi._nextTarget == vistos.Last()) continue;
			Assert.Same(vistos.Last()._nextTarget, compi._nextTarget);
			Cerca(vistos.Last().transform.position, compi.transform.position, 1);
			vistos.Add(compi._nextTarget);
		}
		Assert.Equal(ruta, vistos.Take(12));
		// The first 12 targets visited match the initial route, and the route keeps extending
		// beyond them.
		Assert.True(vistos.Count > 12);
	}

	[Fact]
	public void ObstaculosEnCeldasLibresDeLaMatriz()
	{
		Juego.Cargar("FinalTest");
		Player.position = new Vector3(0, 0, -1000);
		Engine.Run(0.2f);
		int terrestres = 0;
		foreach (MatrizGeneracionAleatoria m in CintaBifurcacion.GetComponentsInChildren<MatrizGeneracionAleatoria>())
		{
			bool[,,] o = new bool[3, 2, 4];
			Obstaculo[] obs = m.GetComponentsInChildren<Obstaculo>();
			Assert.NotEmpty(obs);
			foreach (Obstaculo x in obs)
			{
				Vector3 d = x.transform.position - m.transform.position;
				// Cells are 3 wide in x, 4 in y and 20 in z; for example, an offset of (6, 4, 40)
				// is cell (2, 1, 2), and it must land on whole indices.
				Vector3 celda = new Vector3(d.x / 3, d.y / 4, d.z / 20);
				Cerca(celda, new Vector3((int)(celda.x + 0.5f), (int)(celda.y + 0.5f), (int)(celda.z + 0.5f)), 0.001f);
				terrestres += x.name == "Misil_terrestre(Clone)" ? 1 : 0;
				foreach (Vector3 v in x.ocupacion)
				{
					Vector3 q = celda + v;
					// Only the upper bounds of the 3×2×4 matrix are checked; an offset past them
					// is skipped rather than counted.
					if (q.x > 2.5f || q.y > 1.5f || q.z > 3.5f) continue;
					Assert.False(o[(int)q.x, (int)q.y, (int)q.z], "celda compartida " + q);
					o[(int)q.x, (int)q.y, (int)q.z] = true;
				}
			}
			// The occupancy rebuilt from the obstacles must equal the matrix's own, cell by cell.
			Assert.Equal(o.Cast<bool>(), m._matrizOcupacion.Cast<bool>());
		}
		Assert.True(terrestres > 0);
	}

	[Fact]
	public void CeldasFueraIgnoradasYNuncaCompartidas()
	{
		HashSet<bool> primero = new HashSet<bool>();
		for (int s = 1; s <= 4; s++)
		{
			Arena(s);
			Obstaculo roca = Roca();
			// The matrix is 2×1×1. A rock at (0,0,0) also needs (1,0,0); a rock at (1,0,0) spills
			// only outside the matrix. Whichever generator places first blocks the other, so
			// exactly one rock exists, and (1,0,0) is always occupied.
			MatrizGeneracionAleatoria m = Matriz(new Vector3(2, 1, 1));
			Gen<GeneradorObstaculoEnEspacio>(m, roca)._limiteMaxRango = Vector3.zero;
			Gen<GeneradorObstaculoEnPuntoConcreto>(m, roca)._posicionEnMatriz = Vector3.right;
			Engine.Run(0.1f);
			Assert.Single(m.GetComponentsInChildren<Obstaculo>());
			Assert.True(m._matrizOcupacion[1, 0, 0]);
			primero.Add(m._matrizOcupacion[0, 0, 0]);
		}
		// Across seeds 1–4, cell (0,0,0) must come out both occupied and free at least once each.
		Assert.Equal(2, primero.Count);
	}

	[Fact]
	public void HuecoSegunDificultadLimitadaALaUltima()
	{
		foreach (int dif in new[] { 0, 5 })
		{
			Arena(1, dif);
			MatrizGeneracionAleatoria m = Matriz(Vector3.one);
			IGenerador g = Gen<GeneradorObstaculoEnPuntoConcreto>(m, Roca());
			g._probabilidadDeHueco = 100;
			// The per-difficulty table takes over from the single value. Difficulty 5 is past its
			// end, so it uses the last entry (0) and the cell is always filled; at difficulty 0
			// the 50 entry with seed 1 leaves the cell empty.
			g._probabilidadesDeHueco = new float[] { 50, 0 };
			Engine.Run(0.1f);
			Assert.Equal(dif > 0, m._matrizOcupacion[0, 0, 0]);
		}
	}

	[Fact]
	public void GeneradoresLibresLanzanMisiles()
	{
		Juego.Cargar("FinalTest");
		Engine.Run(0.5f);
		GeneradorSinOcupacion[] g = CintaBifurcacion.GetComponentsInChildren<GeneradorSinOcupacion>();
		GeneradorSinOcupacion[] libres = g.Where(x => !(x is GeneradorIntermitente)).ToArray();
		// Generators other than the intermittent ones hold at most one child, and at least one of
		// them holds a missile.
		Assert.All(libres, x => Assert.InRange(x.transform.childCount, 0, 1));
		Assert.Contains(libres, x => x.transform.childCount == 1 && x.transform.GetChild(0).name.StartsWith("Misil"));
		// The one intermittent generator beyond z 200 has no child at 3 s, has one at 3.5 s and
		// has two or more at 6.5 s.
		GeneradorSinOcupacion lejos = g.Single(x => x is GeneradorIntermitente && x.transform.position.z > 200);
		Engine.Run(2.5f);
		Assert.Equal(0, lejos.transform.childCount);
		Engine.Run(0.5f);
		Assert.Equal(1, lejos.transform.childCount);
		Engine.Run(3);
		Assert.True(lejos.transform.childCount >= 2);
	}

	[Fact]
	public void EleccionPonderadaPorDificultad()
	{
		Arena();
		GeneradorSinOcupacion g = Go("G", Vector3.zero).AddComponent<GeneradorSinOcupacion>();
		g._posiblesElementos = new[] { Engine.Prefab("X").transform, Engine.Prefab("Y").transform };
		// Weights per difficulty are X {1,0,1} and Y {0,3}. At difficulty 2, Y's row is too short
		// and uses its last weight, 3, so X is expected about 200·1/4 = 50 times, within 30–70.
		g._multiprobabilidades = new[] { new ElementoProbabilidad(new float[] { 1, 0, 1 }), new ElementoProbabilidad(new float[] { 0, 3 }) };
		g._probabilidadDeHueco = 100;
		Engine.Run(0.1f);
		int[] x = new int[3];
		for (int dif = 0; dif < 3; dif++)
		{
			ManagerDificultad.instance._dificultad = dif;
			int antes = g.transform.childCount;
			for (int i = 0; i < 200; i++) g.Generar();
			// The new children are counted from index antes onward, which relies on each Generar
			// appending its child at the end.
			for (int i = antes; i < antes + 200; i++) x[dif] += g.transform.GetChild(i).name == "X(Clone)" ? 1 : 0;
		}
		Assert.Equal(200, x[0]);
		Assert.Equal(0, x[1]);
		Assert.InRange(x[2], 30, 70);
	}

	[Fact]
	public void PrevisualizacionDeOcupacion()
	{
		Juego.Cargar("EditorOcupacion");
		Obstaculo o = Juego.Find<Obstaculo>("Obstaculo");
		EsferaOcupacion[] e = o.GetComponentsInChildren<EsferaOcupacion>();
		// There are 16 preview spheres at distinct offsets, each placed at the obstacle position
		// plus twice its offset, and a sphere is selected exactly when its offset is in ocupacion.
		Assert.Equal(16, e.Length);
		Assert.Equal(16, e.Select(x => x._posicion).Distinct().Count());
		foreach (EsferaOcupacion x in e)
		{
			Cerca(o.transform.position + x._posicion * 2, x.transform.position);
			Assert.Equal(o.ocupacion.Contains(x._posicion), x._seleccionada);
		}
		Assert.Equal(3, e.Count(x => x._seleccionada));
		MatrizGeneracionAleatoria m = Juego.Find<MatrizGeneracionAleatoria>("Matriz");
		Gizmos.Drawn.Clear();
		m.gameObject.SendMessage("OnDrawGizmosSelected");
		Assert.Equal(12, Gizmos.Drawn.Count);
		foreach (KeyValuePair<Color, Vector3> s in Gizmos.Drawn)
		{
			// Each gizmo position is mapped back to a cell by dividing by 2. Occupied cells must
			// draw red and free cells green, with between 1 and 3 red.
			Vector3 c = (s.Value - m.transform.position) / 2;
			Assert.Equal(m._matrizOcupacion[(int)c.x, (int)c.y, (int)c.z] ? Color.red : Color.green, s.Key);
		}
		Assert.InRange(Gizmos.Drawn.Count(s => s.Key.Equals(Color.red)), 1, 3);
	}

	static Misil NuevoMisil(Vector3 p, Vector3 mira)
	{
		Misil m = Go("Misil", p).AddComponent<Misil>();
		m.transform.rotation = Quaternion.LookRotation(mira);
		m._velocidadKMH = 150;
		m._alignSpeed = 4;
		// The mask contains layer 8 only, the player's layer in Arena.
		m._layerMask = 1 << 8;
		m._explosionFX = Engine.Prefab("Explosion");
		return m;
	}

	[Fact]
	public void MisilApuntaAlPuntoPredichoYExplota()
	{
		Diana d = Arena();
		Misil m = NuevoMisil(new Vector3(100, 0, 100), -Vector3.right);
		Engine.Run(0.5f);
		Vector3 a = m.transform.position, f = m.transform.forward;
		// The missile's heading is extended until x reaches 0, using t = -a.x / f.x. The z it hits
		// there must lie more than 20 beyond the player, so the missile aims ahead of the moving
		// player.
		Assert.True(a.z + f.z * (-a.x / f.x) > d.transform.position.z + 20);
		Engine.Run(4);
		// Exactly one hit of 200 is recorded, the missile is deactivated, and an explosion sits
		// within 3 units of it.
		Assert.Equal(new[] { 200f }, d.danos);
		Assert.False(m.gameObject.activeSelf);
		Cerca(m.transform.position, Raices("Explosion(Clone)").Single().transform.position, 3);
	}

	[Fact]
	public void MisilDetrasDelPlayerSeRetira()
	{
		Diana d = Arena();
		// The missile starts 20 units behind the player and flies the same way. It must be
		// deactivated within 3 seconds, with no damage and no explosion.
		Misil m = NuevoMisil(new Vector3(0, 0, -20), Vector3.forward);
		Engine.Run(3);
		Assert.False(m.gameObject.activeSelf);
		Assert.Empty(d.danos);
		Assert.Empty(Raices("Explosion(Clone)"));
	}

	[Fact]
	public void MisilDePlayerVaAlObjetivoYExplota()
	{
		Juego.Cargar("FinalTest");
		MisilDePlayer m = Juego.Find<MisilDePlayer>("MisilDePlayer");
		GameObject o = GameObject.Find("Objetivo");
		Diana d = o.AddComponent<Diana>();
		o.transform.position = new Vector3(25, 2, 120);
		Engine.Run(3);
		Assert.Equal(new[] { 200f }, d.danos);
		Assert.False(m.gameObject.activeSelf);
		Assert.Contains(Raices("Explosion(Clone)"), x => Vector3.Distance(x.transform.position, o.transform.position) < 3);
	}

	[Fact]
	public void MisilDePlayerSinObjetivoSigueRecto()
	{
		Juego.Cargar("FinalTest");
		MisilDePlayer m = Juego.Find<MisilDePlayer>("MisilDePlayer");
		m._target = null;
		GameObject.Find("Objetivo").transform.position = new Vector3(40, 2, 60);
		Vector3 a = m.transform.position;
		Engine.Run(1);
		// With no target it flies straight along +z; 300 km/h × 0.278 (km/h to m/s) gives about
		// 83.4 units in one second, and it stays active.
		Cerca(a + Vector3.forward * 300 * 0.278f, m.transform.position);
		Assert.True(m.gameObject.activeSelf);
	}

	[Fact]
	public void MisilRectoEsperaAlPlayerYGolpea()
	{
		Juego.Cargar("FinalTest");
		Diana d = Player.gameObject.AddComponent<Diana>();
		Transform p = Player;
		p.position = new Vector3(0, 0, -150);
		Dictionary<MisilRecto, float> z = new Dictionary<MisilRecto, float>();
		bool espero = false, volo = false;
		for (int f = 0; f < 60 * 14; f++)
		{
			Engine.Frame();
			foreach (MisilRecto m in CintaBifurcacion.GetComponentsInChildren<MisilRecto>())
			{
				// dz is how far the missile moved toward -z since the last frame, and 0 < dz < 5
				// counts as flying. A missile more than 201 ahead must not fly, and seeing it
				// there on two frames marks that it waited.
				float dz = z.ContainsKey(m) ? z[m] - m.transform.position.z : 0;
				bool movio = dz > 0 && dz < 5;
				if (m.transform.position.z - p.position.z > 201)
				{
					Assert.False(movio, "arranco lejos del player");
					espero |= z.ContainsKey(m);
				}
				else volo |= movio;
				z[m] = m.transform.position.z;
			}
		}
		Assert.True(espero && volo);
		// At least one hit of 650 must reach the player.
		Assert.Contains(650f, d.danos);
	}

	[Fact]
	public void MisilRectoDerribadoYReusadoEsperaDeNuevo()
	{
		Juego.Cargar("FinalTest");
		Diana d = Player.gameObject.AddComponent<Diana>();
		Player.position = new Vector3(50, 0, 0);
		Engine.Run(0.2f);
		MisilRecto m = CintaBifurcacion.GetComponentsInChildren<MisilRecto>().First();
		Transform t = m.transform.parent, g = t.parent;
		// It flies first, so the pool hands back a launcher whose missile has moved away from it.
		Player.position = new Vector3(50, 0, t.position.z - 190);
		Engine.Run(1);
		// The missile must already be more than 10 units away from its launcher before it is shot.
		Assert.True(Vector3.Distance(m.transform.position, t.position) > 10);
		Vector3 tiro = m.transform.position + Vector3.up;
		// A single point of damage must deactivate the launcher and leave an active explosion
		// exactly at the hit point.
		m.RecibeDamage(1, tiro);
		Assert.False(t.gameObject.activeSelf);
		Assert.Contains(Raices("Explosion(Clone)"), x => x.activeSelf && Vector3.Distance(x.transform.position, tiro) < 0.01f);
		Transform prefab = g.GetComponent<GeneradorObstaculoEnEspacio>()._posiblesElementos.Single(x => x.name == "Misil_terrestre").transform;
		Vector3 lejos = new Vector3(50, 0, Player.position.z + 300);
		// The pool must hand back the same launcher, with its missile reset to the spawn point.
		Assert.Same(t, F3DPool.instance.Spawn(prefab, lejos, Quaternion.identity, g));
		Cerca(lejos, m.transform.position);
		lejos = m.transform.position;
		Engine.Run(0.5f);
		// While 300 units ahead, the reused missile must stay still for 0.5 seconds. Once it is
		// moved to 60 ahead, it must hit exactly once for 650 and deactivate its launcher again.
		Assert.Equal(lejos, m.transform.position);
		m.transform.position = new Vector3(50, 0, Player.position.z + 60);
		Engine.Run(2);
		Assert.Equal(new[] { 650f }, d.danos.Where(x => x == 650));
		Assert.False(t.gameObject.activeSelf);
	}
}
