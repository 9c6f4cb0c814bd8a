using UnityEngine;

[System.Serializable]
public class StealthTriggerLeft : MonoBehaviour
{
	public StealthTriggerLeft(){}
}
