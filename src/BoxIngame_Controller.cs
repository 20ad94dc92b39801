/*
 * Uses Closed, whose hash differs from the Close used elsewhere.
 */
using UnityEngine;

public class BoxIngame_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Closed  = 5826193,
        Open  = 759002824,
    }
}
