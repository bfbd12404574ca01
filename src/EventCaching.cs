/// <summary>
/// Options how cached events are distributed (to players joining later on) or "deleted".
/// </summary>
public enum EventCaching : byte
{
    /// <summary>
    /// Default value (not sent).
    /// </summary>
    DoNotCache = 0,

    /// <summary>
    /// Merges this event (by unique Code) with the cache. Externally same as AddToRoomCache in the current, non-beta Photon Server.
    /// </summary>
    [System.Obsolete]
    MergeCache = 1,

    /// <summary>
    /// Removes this event (by locally unique code/key) from the cache. Externally not yet implemented.
    /// </summary>
    [System.Obsolete]
    ReplaceCache = 2,

    /// <summary>
    /// Removes this event (by locally unique code/key) from the cache. Externally not yet implemented.
    /// </summary>
    [System.Obsolete]
    RemoveCache = 3,

    /// <summary>
    /// Adds an event to the room's cache. Externally same as MergeCache in the current, non-beta Photon Server.
    /// </summary>
    AddToRoomCache = 4,

    /// <summary>
    /// Adds this event to the cache for actor 0 (becoming or joining an application instance). Externally same as MergeCache in the current, non-beta Photon Server.
    /// </summary>
    AddToRoomCacheGlobal = 5,

    /// <summary>
    /// Removes this event (by unique Code) from the cache. Externally same as RemoveCache in the current, non-beta Photon Server.
    /// </summary>
    RemoveFromRoomCache = 6,

    /// <summary>
    /// Removes events of players who already left the room (cleaner). Externally not yet implemented. Internally not yet implemented.
    /// </summary>
    RemoveFromRoomCacheForActorsLeft = 7,

    /// <summary>
    /// Increment the index of the current slice. The new slice number is sent with the event.
    /// </summary>
    SliceIncreaseIndex = 10,

    /// <summary>
    /// Set the slice number for this and future the events. The slice number is sent with the event. All events in one room should have the same slice.
    /// </summary>
    SliceSetIndex = 11,

    /// <summary>
    /// Purge all events of previous slice(s). Cached events become large if a client needs a long time to sent all data. That commonly happens when clients send many events or a few with large byte content.
    /// </summary>
    SlicePurgeIndex = 12,

    /// <summary>
    /// Purge previous slice(s) and switch to given slice. This combines caching options SliceSetIndex and SlicePurgeIndex.
    /// </summary>
    SlicePurgeUpToIndex = 13
}
