/*
 * Serializable data for one shop item: its status, icon, type and unique name.
 */
using UnityEngine;

[System.Serializable]
public class SC_BuyableItem
{
    public enum BuyableStatus { BUYABLE, OWNED }

    public BuyableStatus buyable_status;
    public Sprite spr_icon;
    public string buyable_type;
    public string s_unique_name;
}
