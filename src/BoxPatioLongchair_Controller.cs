/*
 * Close and Open hashes; explicit values make member order irrelevant.
 */
using UnityEngine;

public class BoxPatioLongchair_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Close  = 1468850498,
        Open  = 759002824,
    }
}
