using System;

// A Facebook friend as the game's web service lists it; friends are sorted by name.
public class FBUser : IComparable<FBUser>
{
    public string ID = string.Empty;
    public string Name = string.Empty;
    public string PhotoURL = string.Empty;

    public int CompareTo(FBUser other)
    {
        if (other == null)
            return 1;
        return string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
    }
}
