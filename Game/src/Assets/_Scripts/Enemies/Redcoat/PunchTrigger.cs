using System;
using UnityEngine;

// PUNCH TRIGGER
// The "PunchTrigger" child of a Redcoat: while active, tells its Redcoat when the player comes into
// or leaves punching range.

[Serializable]
public class PunchTrigger : MonoBehaviour
{
    private Redcoat r;

    public virtual void Awake()
    {
        // The Redcoat is looked up on the parent, so this object must stay a direct child of it.
        r = (Redcoat)transform.parent.GetComponent("Redcoat");
    }

    public virtual void Activate()
    {
        GetComponent<Collider>().enabled = true;
    }

    public virtual void Deactivate()
    {
        GetComponent<Collider>().enabled = false;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // The match is by object name, so only an object named exactly "Player" counts.
        if (other.name == "Player")
            r.PlayerInPunchRange();
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.name == "Player")
            r.PlayerOutPunchRange();
    }
}
