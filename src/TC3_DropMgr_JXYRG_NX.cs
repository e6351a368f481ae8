/*
 * Spawns falling food for the skewer mini-game by reusing four child drops in turn. While
 * continueGame is set, every timer seconds it gives the next child a random food type and the
 * matching sprite, sets it to allow one catch, and shows it. Start expects Image and drop
 * components on the first four children.
 */
using UnityEngine;
using UnityEngine.UI;

public class TC3_DropMgr_JXYRG_NX : MonoBehaviour
{
    public TC_Game3_JXYRG_NX tC_Game3_JXYRG_NX;
    [Header("每个食物出现的时间间隔")] public float timer = 3f;
    /// <summary>
    /// Countdown to the next spawn. Because it starts at 0, the first food appears on the first
    /// frame the game runs.
    /// </summary>
    public float dealyTime = 0;

    private Image[] fourImages = new Image[4];
    private TC3_Drop_JXYRG_NX[] tC3_Drop_JXYRG_NXes = new TC3_Drop_JXYRG_NX[4];

    private int index;
    private int randomIndex;

    private void Start()
    {
        for (int i = 0; i < fourImages.Length; i++)
        {
            fourImages[i] = transform.GetChild(i).GetComponent<Image>();
            tC3_Drop_JXYRG_NXes[i] = transform.GetChild(i).GetComponent<TC3_Drop_JXYRG_NX>();
        }
    }

    void Update()
    {
        if (!tC_Game3_JXYRG_NX.continueGame)
            return;
        if (dealyTime > 0)
        {
            dealyTime -= Time.deltaTime;
            return;
        }
        else
            dealyTime = timer;

        // The sprite index doubles as the food type, and a drop treats type 0 as the correct food.
        randomIndex = Random.Range(0, tC_Game3_JXYRG_NX.sprites.Length);
        tC3_Drop_JXYRG_NXes[index].foodType = randomIndex;
        tC3_Drop_JXYRG_NXes[index].isOnlyOne = true;
        fourImages[index].sprite = tC_Game3_JXYRG_NX.sprites[randomIndex];
        fourImages[index].SetNativeSize();
        HCUtils.Show(fourImages[index].gameObject);

        // index cycles 0, 1, 2, 3, 0, so each child is reassigned every fourth spawn.
        if (index < 3)
        {
            index++;
        }
        else
        {
            index = 0;
        }
    }
}
