using System;
using UnityEngine;

// AI CONTROLLER
// The zone-era name of a redcoat's AI: the zone scripts and PlatformerController (slam, slide, takedown)
// talk to it; it keeps the redcoat's zones and passes the rest on to the Redcoat on the same object,
// which still moves on its track.

[Serializable]
public class AIController : MonoBehaviour
{
    /// <summary>
    /// An empty name means there is no primary zone. AddZone fills this slot first, and RemoveZone
    /// can empty it again by promoting an empty secondary.
    /// </summary>
    public string primaryZoneName = string.Empty;
    public Vector3[] primaryZoneInfo = new Vector3[10];
    public string secondaryZoneName = string.Empty;
    public Vector3[] secondaryZoneInfo = new Vector3[10];

    public bool hasBeenSlid;

    private Redcoat r;

    public bool inSlamRange
    {
        get { return r.inSlamRange; }
        set { r.inSlamRange = value; }
    }

    public virtual void Awake()
    {
        // The Redcoat must sit on this same GameObject, because every forwarded call goes through
        // it.
        r = (Redcoat)GetComponent("Redcoat");
    }

    public virtual void GetSlammed()
    {
        r.GetKnockedDown();
    }

    // held up, then taken down and KO'd (Redcoat.HeldUp)
    public virtual void GetTakenDown()
    {
        r.GetHeldUp();
    }

    // kept as PlatformerController.AddZone/RemoveZone keep the player's zones (copies: the zone's own array stays as it is)
    public virtual void AddZone(string zoneName, Vector3[] info)
    {
        // A name already held as primary is ignored. Any other name replaces whatever secondary
        // was there. info must not be null, since it is cloned.
        if (primaryZoneName == string.Empty)
        {
            primaryZoneName = zoneName;
            primaryZoneInfo = (Vector3[])info.Clone();
        }
        else if (zoneName != primaryZoneName)
        {
            secondaryZoneName = zoneName;
            secondaryZoneInfo = (Vector3[])info.Clone();
            // The primary copy takes entry 3 of the new secondary zone; its other entries stay its
            // own.
            primaryZoneInfo[3] = secondaryZoneInfo[3];
        }
    }

    public virtual void RemoveZone(string zoneName)
    {
        // Removing the primary promotes the secondary into its place. The secondary name is
        // cleared on every call, even for a name neither slot holds.
        if (primaryZoneName == zoneName)
        {
            Vector3[] temp = primaryZoneInfo;
            primaryZoneInfo = secondaryZoneInfo;
            primaryZoneName = secondaryZoneName;
            secondaryZoneInfo = temp;
        }
        secondaryZoneName = string.Empty;
    }
}
