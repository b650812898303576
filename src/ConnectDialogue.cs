/*
 * When a collider carrying a Dialogue enters while SetCup reports the cup held, passes its Lines
 * and Sprite to the TypingEffect and resets the freeze level.
 */
using UnityEngine;

public class ConnectDialogue : MonoBehaviour
{
    [SerializeField] private TypingEffect _typingEffect;
    [SerializeField] private FreezeLogic _freezeLogic;
    [SerializeField] private SetCup _setCup;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(!collision.TryGetComponent(out Dialogue newDialogue))
            return;

        if (!_setCup.IsCupPicked)
            return;

        _typingEffect.StartDialogue(newDialogue.Lines);
        _typingEffect.ChangeImage(newDialogue.Sprite);

        _freezeLogic.ResetLevel();
    }
}
