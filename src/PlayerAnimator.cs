/*
 * Feeds two integers to the Animator on this object each time PlayerMovement's vector changes:
 * Move, the sum of the absolute axes, and DirectionY.
 */
using System;
using UnityEngine;

public class PlayerAnimator : MonoBehaviour
{
    private PlayerMovement _playerMovement;
    private Animator _animator;

    private void Awake()
    {
        _playerMovement = GetComponent<PlayerMovement>();
        _animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        _playerMovement.VectorChanged += OnVectorChanged;
    }

    private void OnDisable()
    {
        _playerMovement.VectorChanged -= OnVectorChanged;
    }

    private void OnVectorChanged()
    {
        // Example: (0, -1) gives Move 1 and DirectionY -1, while (0.5, -0.5) gives Move 1 but
        // DirectionY 0, because the cast truncates.
        float movementMagnitude = Math.Abs(_playerMovement.MoveVector.x) + Math.Abs(_playerMovement.MoveVector.y);
        _animator.SetInteger("Move", (int)movementMagnitude);
        _animator.SetInteger("DirectionY", (int)_playerMovement.MoveVector.y);
    }
}
