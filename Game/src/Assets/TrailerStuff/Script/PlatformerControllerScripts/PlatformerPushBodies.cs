/*
 * Pushes non-kinematic rigidbodies on the chosen layers when the character controller runs into
 * them. Each one gets a flat velocity of move direction times pushPower times the controller's
 * speed, capped at run speed. Start must cache PlatformerController before any hit arrives.
 */
using UnityEngine;

[System.Serializable]
public class PlatformerPushBodies : MonoBehaviour
{
	public float pushPower;
	public LayerMask pushLayers; 

	private PlatformerController controller;

	public PlatformerPushBodies(){
		pushPower = 0.5f;
		// A mask of -1 has every bit set, so every layer can be pushed by default.
		pushLayers = -1;
	}
	public virtual void Start (){
		controller = (PlatformerController)GetComponent(typeof(PlatformerController));
	}
	
	public virtual void OnControllerColliderHit ( ControllerColliderHit hit   ){
		var body = hit.collider.attachedRigidbody;
		
		if (body == null || body.isKinematic) {
			return;
		}
		// For example, layer 8 gives 256, and the AND below is zero unless bit 8 is set in
		// pushLayers.
		var bodyLayerMask = 1 << body.gameObject.layer;
		if ((bodyLayerMask & pushLayers.value) == 0){
			return;
		}
		if (hit.moveDirection.y < -0.3f) {
			return;
		}
		var pushDir = new Vector3((hit.moveDirection.x), 0, hit.moveDirection.z);
		// For example, direction (1,0,0), pushPower 0.5, speed 8 and runSpeed 6 give (3,0,0).
		body.velocity = pushDir * pushPower * Mathf.Min( controller.GetSpeed(), controller.movement.runSpeed);
	}
}
