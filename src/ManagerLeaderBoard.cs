using UnityEngine;

/// <summary>
/// Leaderboard panels, one per mission, indexed by mission number.
/// </summary>
public class ManagerLeaderBoard : MonoBehaviour {
	public GameObject[] _leaderboards;

	public void ActualizarLeaderboards(int mision)
	{
		for (int i = 0; i < _leaderboards.Length; i++)
		{
			_leaderboards[i].SetActive(i == mision);
		}
	}

	public void BorrarLeaderboards()
	{
		for (int i = 0; i < _leaderboards.Length; i++)
		{
			_leaderboards[i].SetActive(false);
		}
	}
}
