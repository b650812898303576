/*
 * Mirrors the sprite when the sign of horizontal movement changes, raising PlayerFliped before
 * flipping on each real turn.
 */
using System;
using UnityEngine;

public class PlayerFlip : MonoBehaviour 
{
    private PlayerMovement _playerMovement;
    private SpriteRenderer _spriteRenderer;

    private bool _faceLeft;

    public event Action PlayerFliped;

    private void Awake()
    {
        _playerMovement = GetComponent<PlayerMovement>();
        _spriteRenderer = GetComponent<SpriteRenderer>();    
    }

    private void OnEnable()
    {
        _playerMovement.VectorChanged += OnFlip;
    }

    private void OnDisable()
    {
        _playerMovement.VectorChanged -= OnFlip;
    }

    private void OnFlip()
    {
        Flip(_playerMovement.MoveVector.x);
    }

    private void Flip(float vectorFace)
    {
        bool nextFaceLeft = vectorFace < 0;
        
        // Zero x keeps the current facing, so stopping or moving straight up or down does not turn
        // the sprite.
        if (vectorFace == 0)
            return;

        // Input in the same direction does nothing. Because _faceLeft starts false, a first move
        // right returns here and leaves flipX as it was set in the scene.
        if (nextFaceLeft == _faceLeft)
            return;

        _faceLeft = nextFaceLeft;

        PlayerFliped?.Invoke();
        SpriteFlip();
    }

    private void SpriteFlip()
    {
        // The sprite art faces left, so it is flipped while facing right.
        _spriteRenderer.flipX = !_faceLeft;
    }
}
