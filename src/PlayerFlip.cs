using System;
using UnityEngine;

public class PlayerFlip : MonoBehaviour 
{
    private PlayerMovement _playerMovement;
    private SpriteRenderer _spriteRenderer;

    private bool _faceRight;

    public event Action PlayerFliped;

    private void Awake()
    {
        _playerMovement = GetComponent<PlayerMovement>(); ;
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

    /// <summary>
    /// A zero x keeps the last facing, so stopping or moving straight up or down never flips.
    /// </summary>
    private void Flip(float vectorFace)
    {
        // Negative x sets the flag, so "right" here means pointing to negative x on screen.
        bool nextFaceRight = vectorFace < 0;
        
        if (vectorFace == 0)
            return;

        // Only real changes raise PlayerFliped, not every input event.
        if (nextFaceRight == _faceRight)
            return;

        _faceRight = nextFaceRight;

        PlayerFliped?.Invoke();
        SpriteFlip();
    }

    private void SpriteFlip()
    {
        // flipX is the inverse of the flag, so the sprite art is taken to face the other way.
        _spriteRenderer.flipX = !_faceRight;
    }
}
