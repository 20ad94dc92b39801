/*
 * Neutral and selected state hashes on base layer index 0.
 */
using UnityEngine;

public class Highlight_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        objNeutral  = 822645499,
        objSelected  = 267274873,
    }
}
