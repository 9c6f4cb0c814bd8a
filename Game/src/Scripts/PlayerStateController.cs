using UnityEngine;

[System.Serializable]
public class PlayerStateController : MonoBehaviour
{
	/* Stores the player's variables, such as inventory and HP. */
	public PlayerState myPlayer;
	
	public PlayerStateController(){}
	
	/// <summary>
	/// Regains HP at 2 per second of frame time, only while out of combat.
	/// </summary>
	public virtual void Update (){
		if (!myPlayer.inCombat)
			myPlayer.UpdateHP(Time.deltaTime * 2);
	}
}
