/*
 * Main waits three seconds, then loads the scene at index levelToLoad.
 */
using UnityEngine;
using System.Collections;

public class sceneLoader : MonoBehaviour {
	
	public int levelToLoad = 1;
	
	public virtual IEnumerator Main () {
		yield return new WaitForSeconds(3);
		Application.LoadLevel(levelToLoad);
	}
}
