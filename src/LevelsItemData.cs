/*
 * Holds a scroll list item's ID and index, and shows the ID as text on a list item.
 */
using UnityEngine;
public class LevelsItemData : IScrollViewItemDataBase
{
    public int _itemID { get; set; }
    public int _itemIndex { get; set; }
    /// <summary>
    /// ConstructOneself has no body, and _itemIndex keeps its default of 0 until something sets it.
    /// </summary>
    public LevelsItemData(int levleID)
    {
        _itemID = levleID;
        ConstructOneself(_itemID);
    }
    public int GetItemID()
    {
        return _itemID;
    }
    public void ConstructOneself(int _id)
    {

    }
    public int GetIndex()
    {
        return _itemIndex;
    }
}

public class LevleItem : ScrollViewItemBase
{
    private Sprite _itemSprite;
    private float _itemExploration;
    public UnityEngine.UI.Text _testText;
    public override void UpdateSetDataToItem(IScrollViewItemDataBase data)
    {
        // Only the item ID is written to the text; the sprite and exploration fields are not
        // touched here.
        int _cityid = data.GetItemID();
        _testText.text = _cityid.ToString();
    }

}
