/*
 * Idle, Open and Close hashes; Open and Close match the box controllers.
 */
using UnityEngine;

public class envFridge_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Idle  = 1432961145,
        Open  = 759002824,
        Close  = 1468850498,
    }
}
