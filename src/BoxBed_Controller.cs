/*
 * Base layer 0 state hashes Open and Close, matching BoxBath_Controller's values.
 */
using UnityEngine;

public class BoxBed_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Open  = 759002824,
        Close  = 1468850498,
    }
}
