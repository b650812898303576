/*
 * Keeps one persistent sound player that plays one clip at a time on its AudioSource. It plays the
 * coffee-maker sound while the FillBar fills, footsteps that depend on SceneLoad.IsOutside, and
 * eating and freeze sounds on FreezeLoaded. Most handlers start their clip only when the source is
 * idle, so a running clip is stopped early only when OnMovement sees the player halt on a footstep
 * clip. A later copy destroys itself in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    [SerializeField] private FillBar _fillBar;
    [SerializeField] private SceneLoad _sceneLoad;
    [SerializeField] private PlayerMovement _playerMovement;
    [SerializeField] private FreezeLogic _freezeLogic;

    [SerializeField] private AudioClip _coffeMaker;
    [SerializeField] private AudioClip _snowWalk;
    [SerializeField] private AudioClip _movement;
    [SerializeField] private AudioClip _eatCoffe;
    [SerializeField] private AudioClip _freeze;

    private AudioSource _audioSource;
    private float _volumeValue;

    public static SoundManager Instance;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        DontDestroyOnLoad(gameObject);
        _audioSource = GetComponent<AudioSource>();

        // Volume is set once here and not reread later.
        SetVolume();
    }

    /// <summary>
    /// This is subscribed in OnEnable, so loading the scene at build index 0 ends the kept sound
    /// player.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == 0)
        {
            Destroy(gameObject);
        }
    }

    private void SetVolume()
    {
        // The default of 0.7 is used when no Volume key has been saved.
        _volumeValue = PlayerPrefs.GetFloat("Volume", 0.7f);
        _audioSource.volume = _volumeValue;
    }

    private void OnEnable()
    {
        _fillBar.BarFill += OnCoffeMaker;
        _playerMovement.VectorChanged += OnMovement;
        _freezeLogic.FreezeLoaded += OnCoffeeEat;
        _freezeLogic.FreezeLoaded += OnFreeze;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        _fillBar.BarFill -= OnCoffeMaker;
        _playerMovement.VectorChanged -= OnMovement;
        _freezeLogic.FreezeLoaded -= OnCoffeeEat;
        _freezeLogic.FreezeLoaded -= OnFreeze;
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnCoffeMaker()
    {
        // Repeated BarFill events while a clip plays do not restart it.
        if (!_audioSource.isPlaying)
        {
            _audioSource.clip = _coffeMaker;
            _audioSource.Play();
        }
    }

    private void OnMovement()
    {
        // Only a zero vector counts as still and stops the footsteps; another clip plays on.
        if (_playerMovement.MoveVector == Vector2.zero)
        {
            if (_audioSource.clip == _snowWalk || _audioSource.clip == _movement)
            {
                _audioSource.Stop();
            }
            return;
        }

        // Footsteps start only when the source is idle. For example, turning from (1, 0) to (0, 1)
        // raises VectorChanged while the clip still plays, so nothing changes, and the outside or
        // inside clip is chosen only at the moment playback starts.
        if (!_audioSource.isPlaying)
        {
            if (_sceneLoad.IsOutside)
            {
                _audioSource.clip = _snowWalk;
            }
            else
            {
                _audioSource.clip = _movement;
            }

            _audioSource.Play();
        }
    }

    private void OnCoffeeEat()
    {
        if (!_audioSource.isPlaying)
        {
            _audioSource.clip = _eatCoffe;
            _audioSource.Play();
        }
    }

    private void OnFreeze()
    {
        if (!_audioSource.isPlaying)
        {
            _audioSource.clip = _freeze;
            _audioSource.Play();
        }
    }
}
