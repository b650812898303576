/*
 * Freezes the assigned PlayerMovement for the length of a dialogue. It locks the movement when the
 * TypingEffect's dialogue starts and unlocks it when the dialogue ends.
 */
using UnityEngine;

public class LockMovement : MonoBehaviour
{
    [SerializeField] private PlayerMovement _playerMovement;

    private TypingEffect _typingEffect;

    private void Awake()
    {
        // The TypingEffect must be on this same object.
        _typingEffect = GetComponent<TypingEffect>();
    }

    private void OnEnable()
    {
        _typingEffect.DialogueStart += OnLock;
        _typingEffect.DialogueEnded += OnUnlock;
    }

    private void OnDisable()
    {
        _typingEffect.DialogueStart -= OnLock;
        _typingEffect.DialogueEnded -= OnUnlock;
    }

    private void OnLock()
    {
        _playerMovement.OnLock();
    }

    private void OnUnlock()
    {
        _playerMovement.OnUnlock();
    }
}
