// Stand-in for the SpriteManager 2 plug-in's PackedSprite and SuperSprite (an asset-store sprite animation library),
// written for this project: nothing is drawn; animations keep their frame, advanced by their framerate in scaled time.
// The host fills the public inspector arrays (PackedSprite.animations, SuperSprite.animations); an animation with loop
// false plays once, then the SuperSprite goes back to its default (first) animation.
using System;
using UnityEngine;

[Serializable]
public class UVAnimation
{
	public string name;
	public int frameCount = 1;
	public float framerate = 15;
	public bool loop = true;
	internal float position;

	public float GetLength() => frameCount / framerate;
	public int GetFrameCount() => frameCount;
	public int GetCurPosition() => loop ? (int)position % frameCount : Math.Min((int)position, frameCount - 1);
	internal bool Ended => !loop && position >= frameCount;
}

public class PackedSprite : MonoBehaviour
{
	public UVAnimation[] animations = new UVAnimation[0];
	UVAnimation cur;
	bool paused, hidden;

	public UVAnimation GetCurAnim() => cur;
	public void PlayAnim(int index) => Play(animations[index]);
	internal void PlayAnim(string name) => Play(Array.Find(animations, a => a.name == name));
	public void DoAnim(int index) { if (cur != animations[index]) PlayAnim(index); }
	public void SetFramerate(float fps) { if (cur != null) cur.framerate = fps; }
	public void PauseAnim() => paused = true;
	public void UnpauseAnim() => paused = false;
	public void Hide(bool tf) => hidden = tf;
	public bool IsHidden() => hidden;

	void Play(UVAnimation a)
	{
		cur = a;
		if (a != null) a.position = 0;
		paused = false;
	}

	void Update()
	{
		if (cur != null && !paused) cur.position += Time.deltaTime * cur.framerate;
	}
}

[Serializable]
public class SuperSpriteAnimElement
{
	public PackedSprite sprite;
}

// Playing it plays the animation of the same name on each element's sprite.
[Serializable]
public class SuperSpriteAnim
{
	public string name;
	public SuperSpriteAnimElement[] spriteAnims = new SuperSpriteAnimElement[0];
}

public class SuperSprite : MonoBehaviour
{
	public SuperSpriteAnim[] animations = new SuperSpriteAnim[0];
	public AudioManager audioManager;
	int cur;
	bool playing, hidden;

	void Awake()
	{
		if (audioManager == null) audioManager = (AudioManager)GetComponentInChildren(typeof(AudioManager));
	}

	void Start()
	{
		if (!playing && animations.Length > 0) PlayAnim(0);
	}

	// An animation that does not loop goes back to the default (first) one when it ends.
	void Update()
	{
		var a = GetCurAnim();
		if (cur != 0 && a != null && a.spriteAnims.Length > 0 && a.spriteAnims[0].sprite.GetCurAnim()?.Ended == true) PlayAnim(0);
	}

	public SuperSpriteAnim GetCurAnim() => cur < animations.Length ? animations[cur] : null;

	public void PlayAnim(int index)
	{
		cur = index;
		playing = true;
		foreach (var e in animations[index].spriteAnims) e.sprite.PlayAnim(animations[index].name);
	}

	public void DoAnim(int index)
	{
		if (index >= 0 && (index != cur || !playing)) PlayAnim(index);
	}

	public void DoAnim(string name) => DoAnim(Array.FindIndex(animations, a => a.name == name));

	public void PauseAnim() => Each(s => s.PauseAnim());
	public void UnpauseAnim() => Each(s => s.UnpauseAnim());

	public void Hide(bool tf)
	{
		hidden = tf;
		Each(s => s.Hide(tf));
	}

	public bool IsHidden() => hidden;

	void Each(Action<PackedSprite> a)
	{
		if (GetCurAnim() != null) foreach (var e in GetCurAnim().spriteAnims) a(e.sprite);
	}
}
