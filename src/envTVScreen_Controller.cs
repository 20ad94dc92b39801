/*
 * Hashes for four channel states and an off state, listed out of numeric order, on base layer 0.
 */
using UnityEngine;

public class envTVScreen_Controller {
    
    public enum LayerIndex  {
        Base_Layer = 0,
    }
    
    public enum Base_Layer  {
        Channel01  = 83931234,
        Channel04  = 1969898733,
        Channel03  = -351350450,
        ChannelOFF  = -774386768,
        Channel02  = -1677073960,
    }
}
