/*
 * Copies the state of the current animation from a sibling component, fetched in Awake by the
 * string "SuperSprite", into public fields on every Update and LateUpdate. Callers start an
 * animation by name through SetAnim, which turns names into indices of the anim array with
 * IndexOf.
 */
using UnityEngine;

[System.Serializable]
public class AnimationController : MonoBehaviour
{
	public System.Object curAnim;
	public int animID;
	public string animName;
	public float animFPS;
	public float animDuration;
	public int animLength;
	public int frameNum;
	public string[] anim;
	public System.Object sprite;
	[HideInInspector]
	public int frameIndex;
	
	// Use this for initialization
	public virtual void  Awake (){
		sprite = gameObject.GetComponent("SuperSprite");
	}
	
	public virtual 
	void  Update (){
		SetCurAnim();
	}
	
	public virtual 
	void  LateUpdate (){
		SetCurAnim();
	}
	
	public virtual 
	void  SetCurAnim (){
		// Only the first spriteAnims entry whose own sprite has a current animation is copied,
		// because of the return. Entries that have none are skipped.
		if ( ((dynamic)sprite).GetCurAnim() != null ) { // Uses current SuperSpriteFramed animation!
			foreach ( var curSprite in ((dynamic)sprite).GetCurAnim().spriteAnims ) {
				if ( curSprite.sprite.GetCurAnim() != null ) {
					// A sound reset runs only when the stored name changes from a non-empty value,
					// so the first animation after a clear never resets one.
					if ( animName != string.Empty &&  animName != curSprite.sprite.GetCurAnim().name ) {
						((dynamic)sprite).audioManager.ResetAlternatingSoundEffect( animName );
					}
					animName = curSprite.sprite.GetCurAnim().name;
					animFPS = curSprite.sprite.GetCurAnim().framerate;
					animDuration = curSprite.sprite.GetCurAnim().GetLength();
					animLength = curSprite.sprite.GetCurAnim().GetFrameCount();
					frameNum = curSprite.sprite.GetCurAnim().GetCurPosition();
					return;
				} else if ( animLength == 0 )
					print( "uh oh anim...wat do " + ((dynamic)sprite).GetCurAnim().name );
				
			}
		} else {
			print( "uh oh no anim.!!!.." + ((dynamic)sprite).gameObject.name );
			// Clearing the name here means the next animation that is found causes no sound reset.
			animName = string.Empty;
			animFPS = 0;
			animDuration = 0;
			animLength = 0;
			frameNum = 0;
		}
	}
	
	public virtual 
	int SetAnim ( string baseAnimName )  {
		var tag = ((dynamic)sprite).gameObject.tag;
		
		if ( tag == "Player" ) {
			// The player component is found by the object's own name. Its characterID picks the
			// prefix: for example, 2 and "Run" look up "DRun". An ID outside 0 to 3 starts nothing
			// but still refreshes.
			var characterID = ((dynamic)sprite).gameObject.GetComponent(((dynamic)sprite).gameObject.name).characterID;
			if ( characterID == 0 ) 	// J
				((dynamic)sprite).DoAnim( IndexOf( "J"+baseAnimName ) ); 
			else if ( characterID == 1) // A
				((dynamic)sprite).DoAnim( IndexOf( "A"+baseAnimName ) ); 
			else if ( characterID == 2) // D
				((dynamic)sprite).DoAnim( IndexOf( "D"+baseAnimName ) ); 
			else if ( characterID == 3) // S
				((dynamic)sprite).DoAnim( IndexOf( "S"+baseAnimName ) ); 
			// Refreshing right away makes the fields match the new animation in this same frame.
			SetCurAnim();
			
		} else if ( tag == "Redcoat" ) {
			// For Redcoat the index is only returned and no animation starts. Every other path
			// returns 0.
			return IndexOf( baseAnimName );
		}
		
		return 0;
	}
	
	public virtual 
	int IndexOf ( string a )  {
		// The search is linear and the first match wins, so {"Run","Idle","Run"} gives 0 for
		// "Run". animID keeps the last result, or -1 if nothing matched.
		for ( var i = 0; i < anim.Length; i++ ) {
			if ( anim[ i ] == a ) {
				animID = i;
				return i;
			}
		}
		
		animID = -1;
		return -1;
	}
}
