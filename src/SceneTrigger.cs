/*
 * Raises TriggerWorked when a 2D collider tagged Player enters this trigger.
 */
using System;
using UnityEngine;

public class SceneTrigger : MonoBehaviour
{
    public event Action TriggerWorked;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != "Player")
            return;

        TriggerWorked?.Invoke();
    }
}
