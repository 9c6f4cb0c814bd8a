/*
 * Gives each sound-effect parameter the function that supplies its value, chosen by the
 * parameter's key. Floats get the enemy distance, Vector3s the player position and ints the
 * nearby-enemy count; any other key or type gets the type's default. The world functions search
 * for the "Player" object and for objects tagged "Redcoat" on every call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SoundEffectParameterProvider
{
	public const float NEARBY_DISTANCE = 20f;
	
	public static void AssignUpdateDelegateMethod(SoundEffectParameter<float> p)
	{
		if (p != null)
		{
			p.GetParamValue = p.SFXParamKey == SFXParameterKey.ENEMY_DISTANCE ? EnemyDistance : Default<float>;
		}
	}
	
	public static void AssignUpdateDelegateMethod(SoundEffectParameter<Vector3> p)
	{
		if (p != null)
		{
			p.GetParamValue = p.SFXParamKey == SFXParameterKey.PLAYER_POSITION ? PlayerPosition : Default<Vector3>;
		}
	}
	
	public static void AssignUpdateDelegateMethod(SoundEffectParameter<int> p)
	{
		if (p != null)
		{
			p.GetParamValue = p.SFXParamKey == SFXParameterKey.NUMBER_NEARBY_ENEMIES ? NearbyEnemies : Default<int>;
		}
	}
	
	// string, object and any other type: their default value
	public static void AssignUpdateDelegateMethod<T>(SoundEffectParameter<T> p)
	{
		if (p != null)
		{
			p.GetParamValue = Default<T>;
		}
	}
	
	static T Default<T>()
	{
		return default(T);
	}
	
	static Vector3 PlayerPosition()
	{
		GameObject player = GameObject.Find("Player");
		return player != null ? player.transform.position : Vector3.zero;
	}
	
	// distance from the player to the nearest Redcoat, float.MaxValue when there is none
	static float EnemyDistance()
	{
		return Distances().DefaultIfEmpty(float.MaxValue).Min();
	}
	
	static int NearbyEnemies()
	{
		// For example, Redcoats at 5, 20 and 21 units count as 2, because the limit of 20 is
		// inclusive.
		return Distances().Count(d => d <= NEARBY_DISTANCE);
	}
	
	static IEnumerable<float> Distances()
	{
		GameObject player = GameObject.Find("Player");
		// With no player the sequence is empty. The query is lazy, so the distances are measured
		// only when it is enumerated.
		return player == null ? new float[0] : GameObject.FindGameObjectsWithTag("Redcoat").Select(e => Vector3.Distance(player.transform.position, e.transform.position));
	}
}
