/// <summary>
/// Mission tier values: NONE is 0 and the tiers run 2, 3 and 4, so no tier has the value 1.
/// </summary>
public class MissionTierID
{
    public enum ID
    {
        NONE = 0,
        Tier_01 = 2,
        Tier_02,
        Tier_03,
        
    }
}
