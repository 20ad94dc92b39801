/*
 * Close and Open state hashes for base layer index 0.
 */
using UnityEngine;

public class BoxExteriorPlants_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Close  = 1468850498,
        Open  = 759002824,
    }
}
