/*
 * Open and Close hashes, the same values as the Box controllers.
 */
using UnityEngine;

public class objBox_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Open  = 759002824,
        Close  = 1468850498,
    }
}
