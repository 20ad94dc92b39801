/*
 * objNeutral and objSelected hashes, the same values as Highlight_Controller.
 */
using UnityEngine;

public class Object_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        objNeutral  = 822645499,
        objSelected  = 267274873,
    }
}
