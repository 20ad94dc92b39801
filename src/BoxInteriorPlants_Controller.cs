/*
 * Close and Open hashes, identical to BoxExteriorPlants_Controller's.
 */
using UnityEngine;

public class BoxInteriorPlants_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Close  = 1468850498,
        Open  = 759002824,
    }
}
