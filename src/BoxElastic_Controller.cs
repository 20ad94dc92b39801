/*
 * Open and Close state hashes on layer index 0, as in BoxBath_Controller.
 */
using UnityEngine;

public class BoxElastic_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Open  = 759002824,
        Close  = 1468850498,
    }
}
