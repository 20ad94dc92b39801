/*
 * State hashes Close and Open on the only layer, index 0.
 */
using UnityEngine;

public class BoxPatioParasol_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Close  = 1468850498,
        Open  = 759002824,
    }
}
