/*
 * Runs a timed fill each time the linked PickCup raises CupPicked: the bar is reset to empty and
 * shown, and BarFill fires. The fill then grows by one frame's delta per frame until the fill time
 * passes, and finally the bar hides and BarFilled fires.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Brews a coffee on CupPicked: shows the bar, fills it over the fill time, then hides it.
/// </summary>
public class FillBar : MonoBehaviour
{
    [SerializeField] private PickCup _pickCup;
    [SerializeField] private Image _barImage;
    [SerializeField] private float _fillSeconds = 2f;

    public event Action BarFill;
    public event Action BarFilled;

    private void OnEnable()
    {
        _pickCup.CupPicked += OnCupPicked;
    }

    private void OnDisable()
    {
        _pickCup.CupPicked -= OnCupPicked;
    }

    private void OnCupPicked()
    {
        // A second CupPicked before the first fill ends starts another routine on the same bar.
        StartCoroutine(FillRoutine());
    }

    private IEnumerator FillRoutine()
    {
        _barImage.fillAmount = 0f;
        _barImage.gameObject.SetActive(true);
        BarFill?.Invoke();

        float t = 0f;
        while (t < _fillSeconds)
        {
            t += Time.deltaTime;
            _barImage.fillAmount = Mathf.Lerp(0f, 1f, t / _fillSeconds);
            yield return null;
        }

        _barImage.gameObject.SetActive(false);
        BarFilled?.Invoke();
    }
}
