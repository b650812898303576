/*
 * Tracks whether a collider carrying ActivateButtonUI is inside this trigger. It shows that
 * object's button on enter and hides it on exit, and IsCanPick exposes the flag for PickCup.
 */
using UnityEngine;

public class CupTrigger : MonoBehaviour
{
    private bool _isCanPick;

    public bool IsCanPick => _isCanPick;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.TryGetComponent(out ActivateButtonUI newActivateButtonUI))
            return;

        newActivateButtonUI.Activate();
        _isCanPick = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.TryGetComponent(out ActivateButtonUI newActivateButtonUI))
            return;

        newActivateButtonUI.Deactivate();
        _isCanPick = false;
    }
}
