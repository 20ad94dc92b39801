/*
 * Close and Open hashes for base layer 0, shared with the other boxes.
 */
using UnityEngine;

public class BoxShelf_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Close  = 1468850498,
        Open  = 759002824,
    }
}
