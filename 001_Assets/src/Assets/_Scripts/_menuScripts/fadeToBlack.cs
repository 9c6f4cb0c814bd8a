using UnityEngine;

public class fadeToBlack : MonoBehaviour {
	public Texture2D fadeOutTexture;
	public float fadeTime; //Higher is slower
	public float alpha = 1.0f;
	public int drawDepth = -1000;
	
	public virtual void OnGUI(){
		float tempAlpha = alpha;
		Color tempColor = GUI.color;
		tempColor.a = tempAlpha;
		GUI.color = tempColor;
		GUI.depth = drawDepth;
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), fadeOutTexture);
	}
	
	public virtual void Update () {
		if(Time.realtimeSinceStartup<fadeTime)
		alpha-=Time.deltaTime/fadeTime;
		
		if(Time.realtimeSinceStartup>fadeTime*2)
			alpha+=Time.deltaTime/fadeTime;
		
		if(Time.realtimeSinceStartup>fadeTime*3)
			Application.LoadLevel(1);
        
	}
}
