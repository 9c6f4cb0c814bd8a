using UnityEngine;

/// <summary>
/// Holds inspector data only; its message methods do nothing.
/// </summary>
[System.Serializable]
public class Room_LongWharf : MonoBehaviour
{
	//just for keeping track of what the last visited checkpoint was
	public Transform checkpoint;
	public bool objective;
    public GameObject[] enemies;
    public GameObject[] objectList;
	
	public Room_LongWharf(){}
	
	public virtual void Awake (){
	}
	
	public virtual void OnTriggerEnter ( Collider other   ){
	}
	
	public virtual void OnTriggerExit ( Collider other   ){
	}
	/* Update is called once per frame */
	public virtual void Update (){
	}
}
