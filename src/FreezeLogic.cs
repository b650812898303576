/*
 * Runs a timed freeze counter while the player is outside holding the cup. SceneLoad's
 * StateChanged drives TryStartOrStop, which either shows the freeze bar and starts TickRoutine, or
 * stops it and resets. Each tick of _stepSeconds raises Level by one. A tick that finds Level
 * already at _maxLevel raises FreezeLoaded and resets instead. ResetLevel, also called from
 * outside, zeroes Level and hides the bar.
 */
using System;
using System.Collections;
using UnityEngine;

public class FreezeLogic : MonoBehaviour
{
    [SerializeField] private float _stepSeconds = 20f;
    [SerializeField] private int _maxLevel = 3;
    [SerializeField] private SceneLoad _sceneLoad;
    [SerializeField] private GameObject _freezeBar;

    private SetCup _setCup;
    private Coroutine _routine;

    public int Level { get; private set; }

    public event Action LevelChanged;
    public event Action LevelReseted;
    public event Action FreezeLoaded;

    private void Awake()
    {
        _setCup = GetComponent<SetCup>();
    }

    private void OnEnable()
    {
        _sceneLoad.StateChanged += TryStartOrStop;
    }

    private void OnDisable()
    {
        _sceneLoad.StateChanged -= TryStartOrStop;
    }

    private void TryStartOrStop()
    {
        // Both conditions are checked here only on StateChanged, and otherwise only after each
        // wait in TickRoutine.
        bool shouldRun = _sceneLoad.IsOutside && _setCup.IsCupPicked;


        // The null check on _routine keeps a second coroutine from starting, and LevelChanged
        // announces the starting level before the first tick.
        if (shouldRun && _routine == null && Level < _maxLevel)
        {
            _freezeBar.SetActive(true);

            LevelChanged?.Invoke();
            _routine = StartCoroutine(TickRoutine());
        }
        
        if (!shouldRun && _routine != null)
        {
            StopCoroutine(_routine);
            _routine = null;

            ResetLevel();
        }
    }

    private IEnumerator TickRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(_stepSeconds);

            if (!_sceneLoad.IsOutside || !_setCup.IsCupPicked)
            {
                // Clearing the handle and the level lets TryStartOrStop start a new routine from 0
                // later.
                _routine = null;
                ResetLevel();
                yield break;
            }

            // Example with _maxLevel 3 and _stepSeconds 20: Level reaches 3 at 60 seconds, and the
            // tick at 80 seconds raises FreezeLoaded.
            if (Level >= _maxLevel)
            {
                _routine = null;
                FreezeLoaded?.Invoke();

                ResetLevel();

                yield break;
            }

            Level++;
            LevelChanged?.Invoke();
        }
    }

    /// <summary>
    /// Resetting does not stop a running TickRoutine, which keeps counting up from 0.
    /// </summary>
    public void ResetLevel()
    {
        Level = 0;
        LevelReseted?.Invoke();
        _freezeBar.SetActive(false);
    }
}
