/*
 * Keeps one fade overlay across scenes. When the current scene's SceneTrigger fires, it fades the
 * image to opaque, waits for SceneLoad.Load, waits one more frame and fades back to clear.
 * _routine keeps transitions from overlapping. The kept instance, reachable through the static
 * Instance, destroys itself when the scene at build index 0 loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneTransition : MonoBehaviour
{
    [SerializeField] private float _fadeDuration = 0.4f;
    [SerializeField] private SceneTrigger _sceneTrigger;
    [SerializeField] private Image _fadeImage;
    [SerializeField] private SceneLoad _sceneLoad;

    public static SceneTransition Instance;

    private Coroutine _routine;

    private void Awake()
    {
        // A copy coming from a loaded scene hands its scene's trigger to the kept one, then destroys
        // itself.
        if (Instance != null && Instance != this)
        {
            Instance._sceneTrigger.TriggerWorked -= Instance.OnPlay;
            Instance._sceneTrigger = _sceneTrigger;
            Instance._sceneTrigger.TriggerWorked += Instance.OnPlay;
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        // The overlay starts fully clear.
        SetAlpha(0f);
    }

    private void OnEnable()
    {
        _sceneTrigger.TriggerWorked += OnPlay;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        _sceneTrigger.TriggerWorked -= OnPlay;

        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnPlay()
    {
        // A trigger hit while a fade runs is ignored, so only one scene load is made.
        if (_routine == null)
        {
            _routine = StartCoroutine(FadeToSceneRoutine());
        }
    }
    
    private IEnumerator FadeToSceneRoutine()
    {
        yield return Fade(1f);
        yield return _sceneLoad.Load();
        // Waits one frame after loading before the fade-in begins.
        yield return null;
        yield return Fade(0f);
        // Clearing the handle lets the next trigger start a new transition.
        _routine = null;
    }

    private IEnumerator Fade(float targetAlpha)
    {
        // Fading starts from the current alpha rather than a fixed value, and unscaled time keeps
        // fades running while Time.timeScale is 0.
        float startAlpha = _fadeImage.color.a;

        float t = 0f;
        while (t < _fadeDuration)
        {
            t += Time.unscaledDeltaTime;
            // Example: with 0.4 seconds and frames of 0.1, the alpha fading up from 0 goes 0.25,
            // 0.5, 0.75 and then 1. Lerp clamps any overshoot of t, and the final SetAlpha sets
            // the exact target.
            float a = Mathf.Lerp(startAlpha, targetAlpha, t / _fadeDuration);
            SetAlpha(a);
            yield return null;
        }

        SetAlpha(targetAlpha);
    }

    private void SetAlpha(float a)
    {
        var c = _fadeImage.color;
        c.a = a;
        _fadeImage.color = c;
    }
}
