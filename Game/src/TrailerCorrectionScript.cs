using UnityEngine;

[System.Serializable]
public class TrailerCorrectionScript : MonoBehaviour
{
	public TrailerCorrectionScript(){}
		
	/// <summary>
	/// Each call lowers the object by a further 0.307406 units in y, so repeated calls add up.
	/// </summary>
	public virtual void Correction (){
		Vector3 position = transform.position;
		position.y = transform.position.y-0.307406f;
		transform.position = position;
		print("success is great");
	}
}
