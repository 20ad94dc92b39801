/*
 * One base layer at index 0, with Open and Close hashes.
 */
using UnityEngine;

public class BoxCouch_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Open  = 759002824,
        Close  = 1468850498,
    }
}
