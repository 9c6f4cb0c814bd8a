/*
 * Moves this object along +x at six units per second, whatever the frame rate.
 */
using UnityEngine;

[System.Serializable]
public class TrailerCameraController : MonoBehaviour
{
	public TrailerCameraController(){}
	public virtual void Update (){
		Vector3 position = transform.position;
		position.x += Time.deltaTime*6;
		transform.position = position;
	}
}
