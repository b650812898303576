using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Switches between the coffee shop and the street; the game starts inside.
/// </summary>
public class SceneLoad : MonoBehaviour
{
    [SerializeField] private string _insideScene;
    [SerializeField] private string _outsideScene;

    public bool IsOutside { get; private set; }

    public event Action StateChanged;

    /// <summary>
    /// Loads the other scene, and only once it is loaded flips IsOutside and raises StateChanged.
    /// </summary>
    public IEnumerator Load()
    {
        yield return SceneManager.LoadSceneAsync(IsOutside ? _insideScene : _outsideScene);

        IsOutside = !IsOutside;
        StateChanged?.Invoke();
    }
}
