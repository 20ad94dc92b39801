/*
 * Base layer index 0, holding Close and Open state hashes.
 */
using UnityEngine;

public class BoxPatioChair_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Close  = 1468850498,
        Open  = 759002824,
    }
}
