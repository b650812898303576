/*
 * Keeps one player object across scene loads. In each newly loaded scene it moves to the object
 * tagged PlayerSpawn, and it is destroyed when the scene at build index 0 loads. A later copy
 * destroys itself in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PersistPlayer : MonoBehaviour
{
    private static PersistPlayer _instance;

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;
        DontDestroyOnLoad(gameObject);

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDestroy()
    {
        // Only the kept instance subscribed, so only it unsubscribes.
        if (_instance == this)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        GameObject spawn = GameObject.FindGameObjectWithTag("PlayerSpawn");
        if (spawn != null)
        {
            transform.position = spawn.transform.position;
        }

        if (scene.buildIndex == 0)
        {
            Destroy(gameObject);
        }
    }
}
