using UnityEngine;

[System.Serializable]
public class StealthTriggerRight : MonoBehaviour
{
	public StealthTriggerRight(){}
}
