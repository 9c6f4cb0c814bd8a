/*
 * Declares the abstract members an enemy component must implement: Unity messages, spawning and
 * moving on tracks, senses, reactions, being downed and revived, cutscene acting and memory. It
 * also holds the current state. The state values are grouped into numeric bands, so code can test
 * a range instead of listing states. None of these members has a body here, so the order of calls
 * is left to the implementing class.
 */
using System;
using UnityEngine;
using System.Collections;

// ENEMY BASE CLASS
// The states every enemy AI runs through, and the members an enemy fills in (Redcoat is the one enemy).

[Serializable]
public abstract class EnemyBase : MonoBehaviour
{
    [Serializable]
    public enum EnemyState
    {
        /// <summary>
        /// The values skip 3, 8 and 9, so they are not consecutive. A state added later joins
        /// whichever band its number falls in; a value of 8, for example, would count as moving.
        /// </summary>
        Idle = 0, IdleLeft = 1, IdleRight = 2, PatrolLeft = 4, Patrol = 5,     // < 6: default behaviour
        Retreat = 6, WakeUp = 7, Search = 10, Reviving = 11,                   // < 12: moving
        StartledAtNoise = 12, StartledAtRedcoat = 13, StartledAtPlayer = 14,
        Chase = 15, Punch = 16, Knockback = 17,
        Stunned = 18, Knockdown = 19, HeldUp = 20, KO = 21, Frozen = 22        // > 17: no vision
    }

    public EnemyState curState;

    // messages
    public abstract void Awake();
    public abstract void Start();
    public abstract void Update();

    // life and movement along the track
    public abstract void Spawn();
    public abstract void Move();
    public abstract void SetSpawnInfo(int i, float t);
    /// <summary>
    /// The track is passed as object, so an implementation must cast it to the track type it uses.
    /// </summary>
    public abstract void EnterOtherTrack(object trackObject);
    public abstract void ExitOtherTrack();
    public abstract float GetTrackPos();
    public abstract void SetDepth(float f);

    // default behaviour
    public abstract void DefaultBehavior();
    public abstract void Idle(int d);
    public abstract void Patrol(float dir);

    // senses
    public abstract void GetAlert();
    public abstract void OnAlertFade();
    public abstract void SeeRedcoat(GameObject r);
    public abstract void SeePlayer();
    public abstract void UnseePlayer();
    public abstract void HearLoudNoise(Vector3 noisePos, object noiseTrack);
    public abstract void SetVision();

    // reactions
    public abstract void StartledAtNoise();
    public abstract void StartledAtRedcoat();
    public abstract void StartledAtPlayer();
    public abstract void Search();
    public abstract void Chase();
    public abstract void CatchPlayer();
    public abstract void StartRetreating();
    public abstract void Retreat();
    public abstract void StartPunch();
    public abstract void Punch();
    public abstract void PlayerInPunchRange();
    public abstract void PlayerOutPunchRange();
    public abstract void Reviving();
    public abstract void StopReviving();

    // being hit, downed, revived
    public abstract void GetStunned();
    public abstract void Stunned();
    public abstract void Knockback();
    public abstract void GetKnockedDown();
    public abstract void Knockdown();
    public abstract void GetHeldUp();
    public abstract void HeldUp();
    public abstract void KO();
    public abstract void GetRevived();
    public abstract void WakeUp();
    public abstract void Freeze();
    public abstract void Frozen();
    public abstract bool IsDowned();

    // cutscenes
    public abstract void StartActing(Hashtable sc);
    public abstract void StopActing();
    public abstract void Act();

    // memory
    public abstract void ForgetEvent();
    public abstract void ForgetNoise();
    public abstract void ForgetPlayer();
    public abstract void ForgetRedcoats();
    public abstract void ForgetAll();

    // helpers
    public abstract void SetState(int state);
    public abstract bool SamePos(Vector3 a, Vector3 b);
    /// <summary>
    /// Returns an IEnumerator, so it runs as a coroutine when passed to StartCoroutine.
    /// </summary>
    public abstract IEnumerator PlaySFXAfterDelay(SFXKey sfxKey, float s);
}
