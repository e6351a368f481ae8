/*
 * Stores a tile's tier; setting it swaps the tile's Image to the sprite at that index in sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game0_XiangShui_Item : MonoBehaviour
{
    public List<Sprite> sprites = new List<Sprite>();

    int type;
    public int PicType {
        set {
            type = value;
            transform.GetComponent<Image>().sprite = sprites[type];
        }
        get
        {
            return type;
        }
    }
}
