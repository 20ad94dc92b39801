/*
 * reflectIN and reflectOUT hashes; negative values fit the enum's int type.
 */
using UnityEngine;

public class Reflect_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        reflectIN  = 1374280880,
        reflectOUT  = -661678312,
    }
}
