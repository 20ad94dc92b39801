/*
 * Wait and Exercise hashes; Exercise matches envElastic_Controller's value.
 */
using UnityEngine;

public class envBike_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Wait  = -190613879,
        Exercise  = -1114233264,
    }
}
