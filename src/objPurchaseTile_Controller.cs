/*
 * A single Idle state hash on base layer index 0.
 */
using UnityEngine;

public class objPurchaseTile_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Idle  = 1432961145,
    }
}
