/*
 * Open and Close hashes; equal state names carry equal values across controllers.
 */
using UnityEngine;

public class BoxCar_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Open  = 759002824,
        Close  = 1468850498,
    }
}
