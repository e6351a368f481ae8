/*
 * Holds an item id and a weight that defaults to 5.
 */
using UnityEngine;

public class Game2_Item_YST_LS : MonoBehaviour
{
    public int item_id;
    public int weight = 5;
}
