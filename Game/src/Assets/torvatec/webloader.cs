using UnityEngine;
using System.Collections;

public class webloader : MonoBehaviour {
	
	public int levelToLoad = 1;
	
	public virtual IEnumerator Main () {
		
		//play movie as texture
		((MovieTexture)renderer.material.mainTexture).Play();
		
		//wait for length of movie
		yield return new WaitForSeconds(5);
		//load the level to load 
		if (Application.CanStreamedLevelBeLoaded(levelToLoad)){
			// If the streamed level isn't ready after five seconds, nothing loads.
			Application.LoadLevel(levelToLoad);
		}
	}
}
