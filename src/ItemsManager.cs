/*
 * Keeps a list of furniture behaviours and finds one by item type. It also lists the names of the
 * item types that come before count.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemsManager : Singleton<ItemsManager> 
{
	public enum TYPE
	{
        DeskTV,
        Sofa_1,
        Sofa_2,
        BookShelf,

        Shower,
        BathroomSink,
        Bed,
        Outfit,
        Bath,

        Fridge,
        Oven,
        Expresso,
        SinkCounter,
        Weight,
        Bike,
        Elastic,
        DiningTable,

        PatioChair_1,
        PatioChair_2,

        Car,

        Flower,
        Garden,
        Pool,
		/// <summary>
		/// Marks the end of the types that GetArrayType returns; none, Reward and the values after
		/// it are left out.
		/// </summary>
		count,
		none,
        Reward,
        Destination,
        Stereo,
        INVALID

	}
    public List<FurnitureBehavior> oItemList = new List<FurnitureBehavior>();
    
    void Start()
    {
    }
        
    void Update()
    {
    }

    public FurnitureBehavior GetFurniture(ItemsManager.TYPE _furnitureType)
    {
        // A linear scan returns the first match, so with duplicates the earliest entry wins; a
        // type absent from the list gives null.
        for (int i = 0; i < oItemList.Count; i++)
        {
            if (oItemList[i]._ItemType == _furnitureType)
            {
                return oItemList[i];
            }
        }
        return null;
    }

    public static string[] GetArrayType()
    {
        // The array length is the value of count, 23, and index i holds the name of enum value i,
        // e.g. 0 gives "DeskTV".
        string[] ret = new string[(int)ItemsManager.TYPE.count];
        for (int i = 0; i < (int)ItemsManager.TYPE.count; i++)
        {
            ret[i] = ((TYPE)i).ToString();
        }
        return ret;
    }
}
