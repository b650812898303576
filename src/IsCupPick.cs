/*
 * Holds a flag, starting false, that OnStateChanged flips on each call.
 */
using UnityEngine;

public class IsCupPick : MonoBehaviour
{
    private ActivateButtonUI _activateButtonUI;
    private bool _isPick;

    public bool IsPick => _isPick;

    private void OnStateChanged()  
    {
        _isPick = !_isPick;
    }
}
