/*
 * Has no fields or behaviour beyond being attachable to objects.
 */
using UnityEngine;

[System.Serializable]
public class ShadowZone : MonoBehaviour
{
	public ShadowZone(){}
}
