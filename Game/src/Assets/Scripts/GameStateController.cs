/*
 * Unity component exposing one serialized framerate float for inspector editing.
 */
using UnityEngine;

[System.Serializable]
public class GameStateController : UnityEngine.MonoBehaviour
{
    public float framerate;
}
