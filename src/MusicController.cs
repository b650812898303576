/*
 * Switches this object's AudioSource between the street clip and the coffee clip each time
 * SceneLoad reports a state change.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    [SerializeField] private AudioClip _coffeeMusic;
    [SerializeField] private AudioClip _streetMusic;
    [SerializeField] private SceneLoad _sceneLoad;

    private AudioSource _audioSource;

    private void Start()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        _sceneLoad.StateChanged += ChangeMusic;
    }

    private void OnDisable()
    {
        _sceneLoad.StateChanged -= ChangeMusic;
    }

    private void ChangeMusic()
    {
        // Play restarts the clip from its beginning even if the same clip was already set.
        if (_sceneLoad.IsOutside)
        {
            _audioSource.clip = _streetMusic;
            _audioSource.Play();
        }
        else 
        {
            _audioSource.clip = _coffeeMusic;
            _audioSource.Play();
        }
    }
}
