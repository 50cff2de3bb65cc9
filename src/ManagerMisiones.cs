/*
 * Keeps the active mission index. Switching calls DesactivarMision and then ActivarMision, as
 * BotonMision does, because DesactivarMision acts on the index still held.
 */
using UnityEngine;
using VRStandardAssets.Utils;

// Switches the active mission menu and its leaderboards.
public class ManagerMisiones : MonoBehaviour
{
    public int _indiceMisionActiva;
    public int _misionExistenteMax;                                 // Debe ser igual al núm total de misiones que establecemos
    public BotonMision[] _botonesMision;
    public GameObject[] _menusMision;
    public ManagerLeaderBoard _managerLeaderboard;


    public void DesactivarMision()
    {
        _botonesMision[_indiceMisionActiva].Desactivar();
        _menusMision[_indiceMisionActiva].SetActive(false);
    }

    public void ActivarMision (int indiceMision)
    {
        _indiceMisionActiva = indiceMision;
        _menusMision[_indiceMisionActiva].SetActive(true);
        // Index 0 and any index at or above _misionExistenteMax clear the leaderboards; with a max
        // of 3, only indices 1 and 2 load theirs.
        if (_indiceMisionActiva > 0 && _indiceMisionActiva < _misionExistenteMax)
        {
            _managerLeaderboard.ActualizarLeaderboards(_indiceMisionActiva);
        }else
        {
            _managerLeaderboard.BorrarLeaderboards();
        }
    }
}
