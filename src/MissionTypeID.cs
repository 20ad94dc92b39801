/// <summary>
/// Mission type values: NONE is 0 and the types are 2 and 3, so no type has the value 1.
/// </summary>
public class MissionTypeID
{
    public enum ID
    {        
        NONE = 0,
        Type_01 = 2,
        Type_02,        
    }
}
