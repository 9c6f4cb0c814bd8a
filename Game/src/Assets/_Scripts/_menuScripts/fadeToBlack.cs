/*
 * Fades a full-screen texture in and out, then loads scene 1. OnGUI draws fadeOutTexture at the
 * current alpha. Update lowers alpha for fadeTime seconds, holds it, raises it after 2×fadeTime,
 * and loads after 3×fadeTime.
 */
using UnityEngine;

public class fadeToBlack : MonoBehaviour {
	public Texture2D fadeOutTexture;
	public float fadeTime; //Higher is slower
	public float alpha = 1.0f;
	public int drawDepth = -1000;
	float start; // when this scene's fade began
	
	public virtual void Start(){
		start = Time.realtimeSinceStartup;
	}
	
	public virtual void OnGUI(){
		Color tempColor = GUI.color;
		tempColor.a = alpha;
		GUI.color = tempColor;
		GUI.depth = drawDepth;
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), fadeOutTexture);
	}
	
	public virtual void Update () {
		// With fadeTime 2, alpha drops by about 1 over 0–2 s, holds from 2–4 s, rises from 4–6 s,
		// then the scene loads.
		if(Time.realtimeSinceStartup-start<fadeTime)
		alpha-=Time.deltaTime/fadeTime;
		
		if(Time.realtimeSinceStartup-start>fadeTime*2)
			alpha+=Time.deltaTime/fadeTime;
		
		if(Time.realtimeSinceStartup-start>fadeTime*3)
			Application.LoadLevel(1);
        
	}
}
