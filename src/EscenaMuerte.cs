/*
 * Runs the end-of-run screen. Start fills in coins, enemies and distance from Muerte.instance, and
 * the stored best distance and rank for the mission. It cycles the mask animation, then picks one
 * sequence: upgrades gained (followed by the record, if any), a new record alone, or the failure
 * message. Each sequence ends by showing the tap-to-play prompt. ActualizaRanking can be called
 * from outside at any time, but its rank animation waits until a record sequence sets
 * _recordMostrado.
 */
using UnityEngine;
using System.Collections;
using VRStandardAssets.Utils;

public class EscenaMuerte : MonoBehaviour {

    public TextMesh _textoCantidadMonedad;
    public TextMesh _textoCantidadEnemigos;
    public TextMesh _textoDistanciaRecord;
    public TextMesh _textoDistancia;

    public Renderer _renderer;
    public Renderer _iconRenderer;

    public Texture _finPartidaTexture;
    public Texture _newRecordTexture;
    public Texture _systemFailureTexture;
    public Texture _newRecordIconTexture;
    public Texture _newRankTexture;
    public Texture _bestRankTexture;
    public TextMesh _textoNewRecord;
    public TextMesh _textoSystemFailure;
    public TextMesh _textoNewRank;
    public TextMesh _textoBestRank;

    public Texture _shieldMejoraTexture;
    public Texture _energyMejoraTexture;
    public Texture _weaponMejoraTexture;
    public TextMesh _textoShieldMejora;
    public TextMesh _textoEnergyMejora;
    public TextMesh _textoWeaponMejora;

    public TextMesh _rank;
    /// <summary>
    /// Rank stored for this mission before the run; it is 0 when no key exists, because GetInt
    /// returns 0 for a missing key.
    /// </summary>
    private int _rankAtStart;

    public Animator _maskara;

    public AudioSource _audioFailure;
    public AudioSource _audioFin;
    public AudioSource _audioRecord;
    public AudioSource _audioRank;
    public AudioSource _audioBestRank;

    public GameObject _tapToPlay;
    /// <summary>
    /// Set only after the new-record text has been on screen for two seconds; the rank animation
    /// starts only once it is true.
    /// </summary>
    private bool _recordMostrado;
    private bool _hayRecord;

    // Use this for initialization
    IEnumerator Start () {
        _textoCantidadMonedad.text = Muerte.instance._cantidadMonedas + string.Empty;
        _textoCantidadEnemigos.text = Muerte.instance._enemigosDestruidos + string.Empty;
        _textoDistancia.text = ( (int) Muerte.instance._distanciaRecorrida) + " m";

        bool[] mejorasConseguidas = Muerte.instance._mejorasConseguidas;
        int misionNumber = Muerte.instance._misionNumber;
        // Keys are built from the mission number, so mission 2 reads "Mision2Distance" and
        // "Mision2DistanceRank"; missing keys read as 0.
        float distanciaRecorridaUltimaVez = PlayerPrefs.GetFloat("Mision" + misionNumber + "Distance");
        _textoDistanciaRecord.text = ((int)distanciaRecorridaUltimaVez) + " m";
        _rankAtStart = PlayerPrefs.GetInt("Mision" + misionNumber + "DistanceRank");

        _rank.text = _rankAtStart + string.Empty;

        _maskara.SetTrigger("Cerrado");
        // The mask closes, stays closed for half a second, then reopens before any result is
        // shown.
        yield return new WaitForSeconds(0.5f);
        _maskara.SetTrigger("Abrir");

        // Equalling the stored best counts as a record. With no stored distance (read as 0), any
        // non-negative distance counts.
        _hayRecord = distanciaRecorridaUltimaVez <= Muerte.instance._distanciaRecorrida;

        // Upgrades take precedence: any record is then shown at the end of the upgrade sequence
        // instead of on its own.
        if (HayMejorasConseguidas(mejorasConseguidas))
        {
            StartCoroutine(MostrarMejorasConseguidas(mejorasConseguidas));
        }
        else if (_hayRecord)
        {
            StartCoroutine(MostrarNewRecord());
        } else
        {
            MostrarSystemFailure();
        }
    }

    /// <summary>
    /// Lower numbers are better ranks, so only a smaller value than the starting rank triggers the
    /// animation; with no rank stored (read as 0) any rank does.
    /// </summary>
    public void ActualizaRanking(int nuevoRank)
    {
        if (_rankAtStart == 0 || nuevoRank < _rankAtStart)
        {
            StartCoroutine(MostrarRankMejorado(nuevoRank));
        }
    }

    /// <summary>
    /// Returns true if any flag is set; an empty array gives false.
    /// </summary>
    private bool HayMejorasConseguidas(bool[] mejorasConseguidas)
    {
        bool hayAlguna = false;
        for (int i = 0; i < mejorasConseguidas.Length; i++)
        {
            if (mejorasConseguidas[i])
                hayAlguna = true;
        }
        return hayAlguna;
    }

    /// <summary>
    /// Clears the flags in place. The array is the same object Muerte.instance holds, so its flags
    /// are cleared there too.
    /// </summary>
    private void ReiniciarMejorasConseguidas(bool[] mejorasConseguidas)
    {
        for (int i = 0; i < mejorasConseguidas.Length; i++)
        {
            mejorasConseguidas[i] = false;
        }
    }

    /// <summary>
    /// Hides every result text, so each step can then enable just its own.
    /// </summary>
    private void DesactivarTextos()
    {
        _textoNewRecord.gameObject.SetActive(false);
        _textoSystemFailure.gameObject.SetActive(false);
        _textoNewRank.gameObject.SetActive(false);
        _textoBestRank.gameObject.SetActive(false);
        _textoShieldMejora.gameObject.SetActive(false);
        _textoEnergyMejora.gameObject.SetActive(false);
        _textoWeaponMejora.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows each gained upgrade in a fixed order: index 0 with the shield texture, 1 with energy,
    /// 2 with weapon. Each gets a 0.5 s mask hide and 2 s on screen. Indexing up to [2] requires at
    /// least three entries.
    /// </summary>
    IEnumerator MostrarMejorasConseguidas(bool[] mejorasConseguidas)
    {
        MostrarInicioBueno();
        yield return new WaitForSeconds(1.5f);

        if (mejorasConseguidas[0])
        {
            _maskara.SetTrigger("Esconde");
            yield return new WaitForSeconds(0.5f);
            _audioRecord.Play();
            _iconRenderer.material.SetTexture("_MainTex", _shieldMejoraTexture);
            DesactivarTextos();
            _textoShieldMejora.gameObject.SetActive(true);
            yield return new WaitForSeconds(2f);
        }

        if (mejorasConseguidas[1])
        {
            _maskara.SetTrigger("Esconde");
            yield return new WaitForSeconds(0.5f);
            _audioRecord.Play();
            _iconRenderer.material.SetTexture("_MainTex", _energyMejoraTexture);
            DesactivarTextos();
            _textoEnergyMejora.gameObject.SetActive(true);
            yield return new WaitForSeconds(2f);
        }

        if (mejorasConseguidas[2])
        {
            _maskara.SetTrigger("Esconde");
            yield return new WaitForSeconds(0.5f);
            _audioRecord.Play();
            _iconRenderer.material.SetTexture("_MainTex", _weaponMejoraTexture);
            DesactivarTextos();
            _textoWeaponMejora.gameObject.SetActive(true);
            yield return new WaitForSeconds(2f);
        }

        ReiniciarMejorasConseguidas(mejorasConseguidas);

        // Without a record, _recordMostrado stays false, so a pending rank update keeps waiting.
        if (_hayRecord)
        {
            _maskara.SetTrigger("Esconde");
            yield return new WaitForSeconds(0.5f);
            _audioRecord.Play();
            _iconRenderer.material.SetTexture("_MainTex", _newRecordIconTexture);
            DesactivarTextos();
            _textoNewRecord.gameObject.SetActive(true);
            StartCoroutine(MostrarTapToPlay());
            yield return new WaitForSeconds(2f);
            _recordMostrado = true;
        } else
        {
            StartCoroutine(MostrarTapToPlay());
        }
    }

    /// <summary>
    /// Shared opening for good outcomes: the end sound and the end-of-run icon, which callers then
    /// leave up for 1.5 s.
    /// </summary>
    private void MostrarInicioBueno()
    {
        _audioFin.Play();
        DesactivarTextos();
        _iconRenderer.gameObject.SetActive(true);
        _iconRenderer.material.SetTexture("_MainTex", _finPartidaTexture);
    }

    /// <summary>
    /// Unlike the upgrade path, this also swaps the main panel texture to the record texture.
    /// </summary>
    IEnumerator MostrarNewRecord()
    {

        MostrarInicioBueno();
        yield return new WaitForSeconds(1.5f);
        
        _audioRecord.Play();
        _iconRenderer.material.SetTexture("_MainTex", _newRecordIconTexture);
        _renderer.material.SetTexture("_MainTex", _newRecordTexture);
        DesactivarTextos();
        _textoNewRecord.gameObject.SetActive(true);
        StartCoroutine(MostrarTapToPlay());
        yield return new WaitForSeconds(2f);
        _recordMostrado = true;
    }

    /// <summary>
    /// The failure path has no opening delay and leaves _recordMostrado false.
    /// </summary>
    private void MostrarSystemFailure()
    {
        _audioFailure.Play();
        _renderer.material.SetTexture("_MainTex", _systemFailureTexture);
        DesactivarTextos();
        _textoSystemFailure.gameObject.SetActive(true);
        StartCoroutine(MostrarTapToPlay());
    }

    /// <summary>
    /// Polls every frame until a record display has finished. It then shows rank 1 as the best rank
    /// and any other value as a new rank, and sets _activado on the rank text's Escalador.
    /// </summary>
    IEnumerator MostrarRankMejorado(int rank)
    {
        while(!_recordMostrado)
        {
            yield return new WaitForEndOfFrame();
        }

        _maskara.SetTrigger("Esconde");
        yield return new WaitForSeconds(0.5f);
        _rank.GetComponent<Escalador>()._activado = true;

        if (rank == 1)
        {
            _audioBestRank.Play();
            _rank.text = rank + string.Empty;
            _iconRenderer.material.SetTexture("_MainTex", _bestRankTexture);
            _textoNewRecord.gameObject.SetActive(false);
            _textoSystemFailure.gameObject.SetActive(false);
            _textoNewRank.gameObject.SetActive(false);
            _textoBestRank.gameObject.SetActive(true);
        }
        else
        {
            _audioRank.Play();
            _iconRenderer.material.SetTexture("_MainTex", _newRankTexture);
            _rank.text = rank + string.Empty;
            _textoNewRecord.gameObject.SetActive(false);
            _textoSystemFailure.gameObject.SetActive(false);
            _textoNewRank.gameObject.SetActive(true);
            _textoBestRank.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the prompt one second after starting, running alongside the caller's own waits.
    /// </summary>
    IEnumerator MostrarTapToPlay()
    {
        yield return new WaitForSeconds(1f);
        _tapToPlay.SetActive(true);
    }
}
