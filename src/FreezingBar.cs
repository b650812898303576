/*
 * Mirrors the level of a FreezeLogic into an integer Animator parameter, listening for its change
 * and reset events only while this component is enabled.
 */
using UnityEngine;

public class FreezingBar : MonoBehaviour
{
    [SerializeField] private FreezeLogic _freezing;
    [SerializeField] private string _paramName = "HeatLevel";

    private Animator _animator;
    private int _level = 0;

    private void Awake()
    {
        // Awake runs before OnEnable, so the Animator is set before any handler can use it.
        _animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        _freezing.LevelChanged += OnLevelChanged;
            _freezing.LevelReseted += OnReset;
    }

    private void OnDisable()
    {
        _freezing.LevelChanged -= OnLevelChanged;
        _freezing.LevelReseted -= OnReset;
    }

    private void OnLevelChanged()
    {
        _level = _freezing.Level;
        _animator.SetInteger(_paramName, _level);
    }

    private void OnReset()
    {
        // Reset writes zero directly instead of reading the level.
        _level = 0;
        _animator.SetInteger(_paramName, _level);
    }
}
