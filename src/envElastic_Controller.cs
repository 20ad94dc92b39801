/*
 * Exercise, Idle, IN and OUT state hashes on the single base layer, index 0.
 */
using UnityEngine;

public class envElastic_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Exercise  = -1114233264,
        Idle  = 1432961145,
        IN  = -560229247,
        OUT  = -1981880982,
    }
}
