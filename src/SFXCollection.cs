/*
 * Groups the SFX entries played or stopped together for one sound event.
 */
using System.Collections.Generic;

[System.Serializable]
public class SFXCollection
{
    public eSFX eventName;
    public List<SFX> sfx;
}
