/*
 * Close and Open state hashes; casting a member to int yields its hash.
 */
using UnityEngine;

public class BoxWeight_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Close  = 1468850498,
        Open  = 759002824,
    }
}
