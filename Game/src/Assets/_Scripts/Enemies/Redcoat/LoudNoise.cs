using System;
using UnityEngine;

// LOUD NOISE
// The component on LevelStateController.noisePrefab: every redcoat within magnitude of it hears it
// on the player's track, then the noise is gone.

[Serializable]
public class LoudNoise : MonoBehaviour
{
    public float magnitude;

    /// <summary>
    /// This runs once when the noise spawns. Range is plain world distance, inclusive, and each
    /// redcoat is handed the player's track, not the noise's.
    /// </summary>
    public virtual void Start()
    {
        object track = ((Player)GameObject.Find("Player").GetComponent("Player")).myTrack;
        Redcoat[] reds = FindObjectsOfType(typeof(Redcoat)) as Redcoat[];
        for (int i = 0; i < reds.Length; i++)
        {
            if (Vector3.Distance(reds[i].transform.position, transform.position) <= magnitude)
                reds[i].HearLoudNoise(transform.position, track);
        }
        Destroy(gameObject);
    }
}
