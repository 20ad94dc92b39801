/*
 * State hashes for Open and Close on base layer index 0.
 */
using UnityEngine;

public class BoxBike_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Open  = 759002824,
        Close  = 1468850498,
    }
}
