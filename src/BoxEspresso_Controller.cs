/*
 * Close and Open hashes; the member order differs, but the values match.
 */
using UnityEngine;

public class BoxEspresso_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Close  = 1468850498,
        Open  = 759002824,
    }
}
