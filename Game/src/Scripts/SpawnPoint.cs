using UnityEngine;

[System.Serializable]
public class SpawnPoint : MonoBehaviour
{
	public SpawnPoint(){}
	
	/// <summary>
	/// Draws the named icon at this object's position in the Scene view.
	/// </summary>
	public virtual void OnDrawGizmos (){
		Gizmos.DrawIcon(transform.position, "Player Icon.tif");
	}
}
