using UnityEngine;
using VRStandardAssets.Utils;

// Plays a sound when the button is gazed on and another one when it is clicked.
public class MenuButtonSound : MonoBehaviour
{
    public AudioSource _audioSourceOver;
    public AudioSource _audioSourceClick;

    public VRInteractiveItem _interactiveItem; // Used to identify when this menu item is being interacted with.                           

    // Used to track whether this button was being gazed on in the previous frame.
    private bool _overLastFrame;

    private void OnEnable()
    {
        if (_interactiveItem)
        {
            _interactiveItem.OnClick += HandleClick;
        }
    }

    private void OnDisable()
    {
        if (_interactiveItem)
        {
            _interactiveItem.OnClick -= HandleClick;
        }
    }

    // Every frame, we use our own events rather than full dependance on the event system as sometimes 
    // we won't be using a mouse and other times we may not be using UI.
    private void Update()
    {
        // If the button wasn't being gazed on in the last frame but it is now.
        bool currentOver = _interactiveItem.IsOver;
        // Sound plays only on the frame gaze starts, not while it stays on the button.
        if (currentOver != _overLastFrame)
        {
            if (currentOver && _audioSourceOver != null)
                _audioSourceOver.Play();
        }

        // Assign whether the button is being gazed on to the boolean for the next frame.
        _overLastFrame = currentOver;
    }

    private void HandleClick()
    {
        if (_audioSourceClick != null)
            _audioSourceClick.Play();
    }
}
