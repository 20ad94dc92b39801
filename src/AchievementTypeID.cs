/*
 * Achievement IDs: NONE is 0, and the two types are 2 and 3.
 */
using UnityEngine;

public class AchievementTypeID {
    public enum ID {
		NONE,
        Type_01 = 2,
        Type_02 = 3,
    }
}
