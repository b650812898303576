/*
 * Shows or hides the one assigned button object when Activate or Deactivate is called.
 */
using UnityEngine;

public class ActivateButtonUI : MonoBehaviour
{
    [SerializeField] private GameObject _button;

    public void Activate()
    {
        _button.SetActive(true);
    }

    public void Deactivate()
    {
        _button.SetActive(false);
    }
}
