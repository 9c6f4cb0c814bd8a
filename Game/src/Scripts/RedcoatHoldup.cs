using UnityEngine;
using System.Collections;

[System.Serializable]
public class RedcoatHoldup : MonoBehaviour
{
	private PlatformerController controller; //owner of the movement settings
	private PackedSprite sprite; //packedsprite
	
	private float i = 0.0001f;
	private int c = 0;
	public RedcoatHoldup(){}
		
	public virtual void Awake (){
		controller = GameObject.Find("Player").GetComponent<PlatformerController>();
		sprite = GetComponent<PackedSprite>();
	}
	
	public virtual void Update (){
		// Each press starts another run of Heldup, so presses within 1.8 seconds overlap.
		if ((controller.movement.canHoldup) && Input.GetButtonDown("Action"))
			StartCoroutine(Heldup());
		
		c+=1;
		// Every 29 frames x shifts by i and i flips sign, so the position swings between two
		// points 0.0001 apart, at a rate tied to frame rate.
		if (c == 29){ //this makes the model move back and forth by little amounts to emulate breathing a tad.
			Vector3 position = transform.position;
			position.x += i;
			transform.position = position;
			i*=-1;
			c=0;
		}
	}
		
	/// <summary>
	/// Plays 4 and then 5; the final wait only delays the coroutine's end.
	/// </summary>
	public virtual IEnumerator Heldup (){
		sprite.PlayAnim(4);
		yield return new WaitForSeconds(1.3f);

		sprite.PlayAnim(5);
		yield return new WaitForSeconds(0.5f);
	}
}
