/*
 * On the Pick input, raises CupPicked only when the cup trigger allows picking and the SetCup on
 * this object reports no cup held.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using System;

public class PickCup : MonoBehaviour
{
    [SerializeField] private CupTrigger _cupTrigger;
    [SerializeField] private GameObject _cup;
    
    private SetCup _setCup;

    public event Action CupPicked;

    private void Awake()
    {
        _setCup = GetComponent<SetCup>();
    }

    private void OnPick(InputValue inputValue)
    {
        if (!_cupTrigger.IsCanPick)
            return;

        if (_setCup.IsCupPicked) 
            return;

        CupPicked?.Invoke();
    }
}
