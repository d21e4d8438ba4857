/*
 * Static lookup of item names for a few named collections. getArray fills the shared
 * collectionItems array for a collection name and stores that name. getArrayNameIndex rebuilds the
 * array from the stored name, clears the name, and returns one item, so it relies on an earlier
 * getArray call. A repeated getArrayNameIndex call matches no name and indexes the array left over
 * from the previous fill. An unknown collection name leaves collectionItems null.
 */
using UnityEngine;

public class Collection
{
    /// <summary>
    /// Shared by both methods and replaced with a new array on each fill, so a previously returned
    /// array is not altered.
    /// </summary>
    public static string[] collectionItems;
    /// <summary>
    /// Set by getArray and cleared by getArrayNameIndex.
    /// </summary>
    private static string collectName;

    public static string[] getArray(string collection)
    {
        // Reset first, so an unrecognized name returns null instead of the previous collection's
        // array.
        collectionItems = null;
        collectName = string.Empty;

        // Matching is exact and case-sensitive, e.g. "smartfit" matches no branch.
        if (collection == "Simplefit")
        {
            collectionItems = new string[1];
            collectionItems[0] = "Fit";
        }
        else if (collection == "Smartfit")
        {
            // Smartfit holds 29 names at indices 0 to 28.
            collectionItems = new string[29];
            collectionItems[0] = "Sport";
            collectionItems[1] = "Storm";
            collectionItems[2] = "Galaxy";
            collectionItems[3] = "Corsa";
            collectionItems[4] = "Vortex";
            collectionItems[5] = "Split";
            collectionItems[6] = "Focus";
            collectionItems[7] = "Relay";
            collectionItems[8] = "Shift";
            collectionItems[9] = "Signal";
            collectionItems[10] = "Vernoli";
            collectionItems[11] = "Honeycomb";
            collectionItems[12] = "Element";
            collectionItems[13] = "Rising sun";
            collectionItems[14] = "Cubed";
            collectionItems[15] = "Mattace";
            collectionItems[16] = "Bio";
            collectionItems[17] = "Charge";
            collectionItems[18] = "Chips";
            collectionItems[19] = "Dots";
            collectionItems[20] = "Gyre";
            collectionItems[21] = "Halo";
            collectionItems[22] = "QI";
            collectionItems[23] = "Scatter";
            collectionItems[24] = "Strike";
            collectionItems[25] = "Squard";
            collectionItems[26] = "Frame";
            collectionItems[27] = "Spliter";
            collectionItems[28] = "Aero";
        }
        else if (collection == "Jewelry")
        {
            collectionItems = new string[3];
            collectionItems[0] = "Art Novo";
            collectionItems[1] = "FlowerTree";
            collectionItems[2] = "Blossom";
        }
        else if (collection == "Brand")
        {
            collectionItems = new string[1];
            collectionItems[0] = "StarTrek";
        }

        // The name is stored even when it matched no branch, in which case getArrayNameIndex
        // matches nothing either.
        collectName = collection;

        return collectionItems;
    }

    public static string getArrayNameIndex(int index)
    {
        // Rebuilds the same contents as getArray from the stored name instead of reading
        // collectionItems directly.
        if (collectName == "Simplefit")
        {
            collectionItems = new string[1];
            collectionItems[0] = "Fit";
        }
        else if (collectName == "Smartfit")
        {
            collectionItems = new string[29];
            collectionItems[0] = "Sport";
            collectionItems[1] = "Storm";
            collectionItems[2] = "Galaxy";
            collectionItems[3] = "Corsa";
            collectionItems[4] = "Vortex";
            collectionItems[5] = "Split";
            collectionItems[6] = "Focus";
            collectionItems[7] = "Relay";
            collectionItems[8] = "Shift";
            collectionItems[9] = "Signal";
            collectionItems[10] = "Vernoli";
            collectionItems[11] = "Honeycomb";
            collectionItems[12] = "Element";
            collectionItems[13] = "Rising sun";
            collectionItems[14] = "Cubed";
            collectionItems[15] = "Mattace";
            collectionItems[16] = "Bio";
            collectionItems[17] = "Charge";
            collectionItems[18] = "Chips";
            collectionItems[19] = "Dots";
            collectionItems[20] = "Gyre";
            collectionItems[21] = "Halo";
            collectionItems[22] = "QI";
            collectionItems[23] = "Scatter";
            collectionItems[24] = "Strike";
            collectionItems[25] = "Squard";
            collectionItems[26] = "Frame";
            collectionItems[27] = "Spliter";
            collectionItems[28] = "Aero";
        }
        else if (collectName == "Jewelry")
        {
            collectionItems = new string[3];
            collectionItems[0] = "Art Novo";
            collectionItems[1] = "FlowerTree";
            collectionItems[2] = "Blossom";
        }
        else if (collectName == "Brand")
        {
            collectionItems = new string[1];
            collectionItems[0] = "StarTrek";
        }
        
        // After this, a later call finds an empty name and reuses whatever array collectionItems
        // still holds.
        collectName = string.Empty;

        // There is no range check: index must lie within the collection, e.g. 0 to 2 for Jewelry.
        // A null array or an out-of-range index throws.
        return collectionItems[index];
    }
}
