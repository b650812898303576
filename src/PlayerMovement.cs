/*
 * Reads the Move input into MoveVector and applies it each physics step as Rigidbody2D velocity
 * scaled by _speed. The FillBar locks movement while it fills and unlocks it when full, and OnLock
 * and OnUnlock are public for other callers.
 */
using UnityEngine;
using System;
using UnityEngine.InputSystem;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField] private float _speed;
    [SerializeField] private FillBar _fillBar;

    private Rigidbody2D _rb;
    private bool _lockMove;

    public Vector2 MoveVector { get; private set; }

    public event Action VectorChanged;

    private void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        _fillBar.BarFill += OnLock;
        _fillBar.BarFilled += OnUnlock;
    }

    private void OnDisable()
    {
        _fillBar.BarFill -= OnLock;
        _fillBar.BarFilled -= OnUnlock;
    }

    private void FixedUpdate()
    {
        _rb.linearVelocity = new Vector2(MoveVector.x * _speed, MoveVector.y * _speed);
    }

    private void OnMove(InputValue inputValue)
    {
        // While locked, input events are dropped and MoveVector stays zero.
        if (_lockMove)
            return;

        MoveVector = inputValue.Get<Vector2>();
        VectorChanged?.Invoke();
    }

    public void OnLock()
    {
        _lockMove = true;

        // Zeroing and notifying stops the body on the next FixedUpdate and lets the animation,
        // flip and sound listeners react.
        MoveVector = Vector2.zero;
        VectorChanged?.Invoke();
    }

    public void OnUnlock()
    {
        _lockMove = false;
    }
}
