/*
 * Holds whether the cup is carried and shows the cup object to match. A filled FillBar sets the
 * flag, and a finished dialogue or a FreezeLoaded from the FreezeLogic on this object clears it.
 * FreezeLogic, ConnectDialogue and PickCup read IsCupPicked.
 */
using UnityEngine;

public class SetCup : MonoBehaviour
{
    [SerializeField] private GameObject _cup;
    [SerializeField] private FillBar _fillBar;
    [SerializeField] private TypingEffect _typingEffect;

    private FreezeLogic _freezeLogic;
    private bool _isCupPicked;

    public bool IsCupPicked => _isCupPicked;

    private void Awake()
    {
        _freezeLogic = GetComponent<FreezeLogic>();
    }

    private void OnEnable()
    {
        _fillBar.BarFilled += OnSet;
        _typingEffect.DialogueEnded += OnUnset;
        _freezeLogic.FreezeLoaded += OnUnset;
    }

    private void OnDisable()
    {
        _fillBar.BarFilled -= OnSet;
        _typingEffect.DialogueEnded -= OnUnset;
        _freezeLogic.FreezeLoaded -= OnUnset;
    }

    private void OnSet()
    {
        _cup.SetActive(true);
        _isCupPicked = true;

    }

    private void OnUnset()
    {
        _cup.SetActive(false);
        _isCupPicked = false;
    }
}
