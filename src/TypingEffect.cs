using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types a customer's lines one letter at a time; the lines go on by themselves.
/// </summary>
public class TypingEffect : MonoBehaviour
{
    [SerializeField] private GameObject _dialoguePanel;
    [SerializeField] private Text _text;
    [SerializeField] private Image _portrait;
    /// <summary>
    /// With these defaults the longest script, about 790 letters in 21 lines, takes under 33 s,
    /// well within three freeze steps.
    /// </summary>
    [SerializeField] private float _letterSeconds = 0.02f;
    [SerializeField] private float _linePauseSeconds = 0.8f;

    public event Action DialogueStart;
    public event Action DialogueEnded;

    public void StartDialogue(string[] lines)
    {
        StartCoroutine(TypeRoutine(lines));
    }

    public void ChangeImage(Sprite sprite)
    {
        _portrait.sprite = sprite;
    }

    private IEnumerator TypeRoutine(string[] lines)
    {
        _dialoguePanel.SetActive(true);
        DialogueStart?.Invoke();

        foreach (string line in lines)
        {
            _text.text = "";
            foreach (char letter in line)
            {
                _text.text += letter;
                yield return new WaitForSeconds(_letterSeconds);
            }

            yield return new WaitForSeconds(_linePauseSeconds);
        }

        _dialoguePanel.SetActive(false);
        DialogueEnded?.Invoke();
    }
}
