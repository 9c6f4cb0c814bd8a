/*
 * Passes what a vision trigger collider touches on to the parent's Redcoat component, but only
 * while the material's _TintColor alpha is not zero. Enter and Stay filter the same way, then
 * report the player (unless it has just spawned) or a Redcoat. They check the parent's tag when
 * the collider's own tag matches neither. Exit reports that the player is no longer seen, with no
 * tint check.
 */
using UnityEngine;

[System.Serializable]
public class VisionTrigger : MonoBehaviour
{
	private System.Object p;
	private System.Object me;
	
	public virtual void  Awake (){
		// Both references are stored once, so scene objects named Player and a parent carrying
		// Redcoat must exist at Awake.
		p = GameObject.Find("Player").GetComponent("Player");
		me = gameObject.transform.parent.gameObject.GetComponent("Redcoat");
	}
	
	public virtual void  OnTriggerEnter ( Collider  a  ){
		// Only work if cone light is enabled...
		if ( gameObject.renderer.material.HasProperty("_TintColor") )
		if ( gameObject.renderer.material.GetColor("_TintColor").a != 0 ) {
			// The match is by name, so any collider that shares the parent's name is skipped too.
			if ( a.gameObject.name == gameObject.transform.parent.gameObject.name ) return; // Exclude parent.
			
			if ( a.gameObject.layer == 9 ) // This object is behind a wall
				return; // Cannot see past wall.
			
			if ( a.gameObject.tag == "Player" ) {
				if ( !((dynamic)p).justSpawned )
					((dynamic)me).SeePlayer();
			}
			else if ( a.gameObject.tag == "Redcoat" )
				((dynamic)me).SeeRedcoat( a.gameObject );
			
			else if ( a.transform.parent != null ) // Do parent objects.
				if ( a.transform.parent.gameObject.tag == "Player" ) {
					if ( !((dynamic)p).justSpawned )
						((dynamic)me).SeePlayer();
				}
				else if ( a.transform.parent.gameObject.tag == "Redcoat" )
					((dynamic)me).SeeRedcoat( a.transform.parent.gameObject );
		}
	}
	
	/// <summary>
	/// This runs each physics step while a collider stays inside, so SeePlayer and SeeRedcoat
	/// repeat.
	/// </summary>
	public virtual void  OnTriggerStay ( Collider  a  ){
		if ( gameObject.renderer.material.HasProperty("_TintColor") )
		if ( gameObject.renderer.material.GetColor("_TintColor").a != 0 ) {
			if ( a.gameObject.name == gameObject.transform.parent.gameObject.name )
				return; // Exclude parent.
			
			if ( a.gameObject.layer == 9 ) // This object is behind a wall
				return; // Cannot see past wall.
			
			if ( a.gameObject.tag == "Player" ) {
				if ( !((dynamic)p).justSpawned )
					((dynamic)me).SeePlayer();
			}
			else if ( a.gameObject.tag == "Redcoat" )
				((dynamic)me).SeeRedcoat( a.gameObject );
			
			else if ( a.transform.parent != null ) // Do parent objects.
				if ( a.transform.parent.gameObject.tag == "Player" ) {
					if ( !((dynamic)p).justSpawned )
						((dynamic)me).SeePlayer();
				}
				else if ( a.transform.parent.gameObject.tag == "Redcoat" )
					((dynamic)me).SeeRedcoat( a.transform.parent.gameObject );
		}
	}
	
	public virtual void  OnTriggerExit ( Collider  a  ){
		// Only the collider's own tag is checked, so a child collider of the player that leaves
		// calls nothing.
		if ( a.gameObject.tag == "Player" )
				((dynamic)me).UnseePlayer();
	}
	
}
