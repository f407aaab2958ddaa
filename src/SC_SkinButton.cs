/*
 * A component that ties a shop button to the item it sells.
 */
using UnityEngine;

public class SC_SkinButton : MonoBehaviour
{
    public SC_BuyableItem cl_buyable_item;
}
