/*
 * Animator state hashes for the character, on one layer named Base at index 0 rather than
 * Base_Layer as elsewhere. Most activities come as _IN, _Loop and _OUT triplets; others are single
 * states such as Success, Shower or Kiss.
 */
using UnityEngine;

public class chahuman_Controller {
    
    public enum LayerIndex  {
        Base = 0,
    }
    
    /// <summary>
    /// Values are explicit, so member order carries no meaning; Bath_IN, for example, sits between
    /// Generic_Loop and Generic_OUT. Any int, negative ones included, fits the underlying type.
    /// </summary>
    public enum Base  {
        FridgeDoor_IN  = 1877021464,
        FridgeDoor_Loop  = -78807512,
        FridgeDoor_OUT  = 12366861,
        GenCrouch_IN  = -211192580,
        GenCrouch_Loop  = 310976691,
        GenCrouch_OUT  = -1488512501,
        Generic_IN  = -1656745629,
        Generic_Loop  = -645378664,
        Bath_IN  = -463274762,
        Generic_OUT  = -946225733,
        Bath_Loop  = 184931360,
        Bath_OUT  = 1199962269,
        Brush_Loop  = -994125382,
        Brush_OUT  = 1176370091,
        Brush_IN  = -1492071241,
        Couch_IN  = 223585957,
        Couch_Loop  = 288197484,
        Couch_OUT  = -1257322103,
        CouchRead_IN  = 1483794569,
        CouchRead_Loop  = -1183262346,
        CouchRead_OUT  = -2021423580,
        Danse01  = 1027692581,
        Danse02  = -1538782817,
        Success  = -328198724,
        Deception  = 1782463364,
        Elastic_IN  = 1046556480,
        Elastic_OUT  = 1700654583,
        Elastic_Loop  = -1505721229,
        Elliptic_IN  = -988787974,
        Elliptic_Loop  = -2051887897,
        Elliptic_OUT  = 1309853184,
        Espresso_IN  = 821411789,
        Espresso_Loop  = -664600667,
        Espresso_OUT  = -161839366,
        MakeUp_IN  = 791527599,
        MakeUp_Loop  = 1326679541,
        MakeUp_OUT  = 1442406129,
        Nap_IN  = 941689257,
        Nap_Loop  = -68071573,
        Nap_OUT  = -1131546867,
        Pool_IN  = -1233444443,
        Pool_OUT  = -1246371570,
        Pool_Swim  = 1306679449,
        /// <summary>
        /// Deplacement and Turn stand alone, outside the triplet pattern.
        /// </summary>
        Deplacement  = 905917707,
        Turn  = 1345470293,
        Table_IN  = 1174116581,
        Table_Loop  = 540381546,
        Table_OUT  = -1013309401,
        Training_IN  = -676611476,
        /// <summary>
        /// Training has three loop variants between one IN and one OUT.
        /// </summary>
        Training_Loop01  = -663101185,
        Training_Loop02  = 1097904453,
        Training_Loop03  = 913801683,
        Training_OUT  = 1466715009,
        ClothChange  = -1415322678,
        Shower  = -1576846043,
        Watering_OUT  = 457287271,
        Watering_IN  = -1823079859,
        Watering_Loop  = 1446054780,
        /// <summary>
        /// Tan naming is irregular: set 02 has IN, Loop and OUT, while set 01 has only Tan_IN01 and
        /// TanLoop01, the latter without an underscore.
        /// </summary>
        Tan_Loop02  = 1872712232,
        Tan_IN02  = -2064204639,
        Tan_OUT02  = -835649649,
        Tan_IN01  = 503311643,
        TanLoop01  = -1285027843,
        Mirror  = -118959523,
        /// <summary>
        /// WashCar variants 01 and 02 are interleaved, each with IN, Loop and OUT.
        /// </summary>
        WashCar01_IN  = 1354174865,
WashCar02_IN  = 1107476095,
        WashCar01_Loop  = -16645296,
WashCar02_Loop  = 2039902718,
        WashCar01_OUT  = -1796744821,
WashCar02_OUT  = -750279845,
        Kiss  = 929660688,
        Dishes_OUT  = -1620582144,
        Dishes_IN  = 189840222,
        Dishes_Loop  = -2057053760,
        ActivitySlide_IN  = 1239536904,
        CouchChannelChange01  = 907674622,
    }
}
