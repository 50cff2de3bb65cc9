/*
 * Keeps a slider and an exposed audio mixer parameter in step and saves the value in PlayerPrefs
 * under the same key. The slider spans _rangoVolumen units centred on _centroVolumen.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class VolumeControl : MonoBehaviour
{
    private Slider _slider;
    public AudioMixer _audioMixer;
    public int _centroVolumen;
    public string _volume = "musicVolume";
    public int _rangoVolumen = 40;

    // Use this for initialization
    void Start()
    {
        _slider = GetComponent<Slider>();
        if (PlayerPrefs.HasKey(_volume))
        {
            VolumeToSlider(PlayerPrefs.GetFloat(_volume));
        }
        else
        {
            SliderToVolume();
        }
    }

    private void VolumeToSlider(float volume)
    {
        _slider.normalizedValue = (volume - _centroVolumen + _rangoVolumen/2) / _rangoVolumen;
    }

    public void SliderToVolume()
    {
        // With centre -10 and range 40, a slider at 0.5 gives -10 and a slider at 0 gives -30.
        float volume = _slider.normalizedValue * _rangoVolumen + (_centroVolumen - _rangoVolumen / 2) ;
        PlayerPrefs.SetFloat(_volume, volume);
        _audioMixer.SetFloat(_volume, volume);
    }


}
