/*
 * Keeps the shop's pages of skin buttons, the selected skin button and the current skin name for
 * each buyable type. ReceiveSkin marks a button's item OWNED, and SelectCurSkinButton records the
 * selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class SC_ShopScreen : MonoBehaviour
{
    public static SC_ShopScreen Instance;
    public List<StorePage> store_pages;
    /// <summary>
    /// Keyed by buyable type, such as "character", with one name per type; a later
    /// ChangeCurrentSkin replaces the earlier name.
    /// </summary>
    public Dictionary<string, string> current_skins = new Dictionary<string, string>();
    public SC_SkinButton selected_skin_button;

    [System.Serializable]
    public class StorePage
    {
        public List<SC_SkinButton> skin_buttons = new List<SC_SkinButton>();
    }

    private void Awake()
    {
        Instance = this;
    }

    public void ReceiveSkin(SC_SkinButton skinButton, bool isSet)
    {
        skinButton.cl_buyable_item.buyable_status = SC_BuyableItem.BuyableStatus.OWNED;
    }

    public void ChangeCurrentSkin(string buyableType, string uniqueName)
    {
        current_skins[buyableType] = uniqueName;
    }

    public void SelectCurSkinButton(SC_SkinButton skinButton)
    {
        selected_skin_button = skinButton;
    }
}
