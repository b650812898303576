/*
 * Keeps one persistent count of outcomes. Each FreezeLoaded from the referenced FreezeLogic adds a
 * fail, and each DialogueEnded from the TypingEffect adds a win, with Fails and Wins exposing the
 * totals. A later copy destroys itself, and the kept one destroys itself when the scene at build
 * index 0 loads, which drops the counts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tasks : MonoBehaviour
{
    [SerializeField] private FreezeLogic _freezeLogic;
    [SerializeField] private TypingEffect _typingEffect;

    public static Tasks Instance;

    private int _fails;
    private int _wins;

    public int Fails => _fails;
    public int Wins => _wins;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        _freezeLogic.FreezeLoaded += Fail;
        _typingEffect.DialogueEnded += Win;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        _freezeLogic.FreezeLoaded -= Fail;
        _typingEffect.DialogueEnded -= Win;
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Because Fail is public, other code can also count a fail directly.
    /// </summary>
    public void Fail()
    {
        _fails++;
    }

    private void Win()
    {
        _wins++;
    }
}
