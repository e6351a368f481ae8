/*
 * Collectible item belonging to one task. InitControlAndID stores the owning AT_TaskBase and
 * clears click actions, which the task then adds back. TaskMoveUp plays the pickup: it shows the
 * item's name, stretches and lifts the content, fades it out and hides the object. It can
 * optionally bring the item back through TaskMoveDown. ShowEffect and ShowNameInfo add a pooled
 * found-effect and a name label.
 */
using UnityEngine;
using DG.Tweening;
using HorizonConfig;
public class AT_TaskItem : ChatElement
{
    protected AT_TaskBase controller;//控制器
    public virtual void InitControlAndID<T>(T _item) //初始化的时候传入
    {
        // The cast uses as, so an argument that is not an AT_TaskBase leaves controller null.
        controller = _item as AT_TaskBase;
        ElementContent.RmL_AllAction();//初始化时先清空状态
    }
    public virtual T GetItemControl<T>() where T : AT_TaskBase
    {
        // Returns null when the stored controller is not of type T.
        return controller as T;
    }

    public void TaskMoveUp(Vector3 _startPos,bool isMoveDown = false,TweenCallback callback = null)//完成收集的动画，物体上升
    {
        ShowNameInfo(LevelSceneMananger.Instance.GetSouNameColor());

        // The root's Z rotation is moved onto the content. The root becomes upright, so the local
        // Y move below goes straight up while the sprite keeps its tilt. For example, a 30-degree
        // root becomes 0 and the content becomes 30.
        float temp = transform.localEulerAngles.z;
        transform.SetLocalRotateZ(0);
        ElementContent.transform.SetLocalRotateZ(temp);
        ElementContent.SetClickState(false);//关闭点击

        //动画
        ElementContent.transform.DOScale(new Vector3(0.3f, 1.2f, 1), 0.15f).SetDelay(0.05f);//拉伸
        ElementContent.transform.DOLocalMoveY(1, 0.15f).SetDelay(0.05f);

        // The fade starts at 0.2 seconds, when the stretch has ended, and lasts 0.07 seconds. Then
        // MainObj hides, and the return trip starts 0.2 seconds later if it was requested.
        ElementContent.SprteR.DOColor(HCUtils.alpha0Color, 0.07f).SetDelay(0.2f).OnComplete(() =>
        {
            MainObj.Hide();
            if (isMoveDown)
            {
                HCUtils.TimeTween(0.2f, null, () =>
                {
                    TaskMoveDown(_startPos, callback);
                });
            }
        });
    }


    public void TaskMoveDown(Vector3 startPos, TweenCallback callback = null)//成就下降
    {
        // The item reappears at startPos and scales, moves and fades back to its normal look. The
        // callback runs once the alpha is restored.
        MainObj.transform.position = startPos;

        MainObj.Show();
        ElementContent.transform.DOScale(Vector3.one, 0.3f).SetDelay(0.1f).OnComplete(() =>
        {
            return;
        });
        ElementContent.transform.DOLocalMoveY(0, 0.3f).SetDelay(0.1f);

        ElementContent.SprteR.DOColor(HCUtils.alpha1Color, 0.1f).SetDelay(0.3f).OnComplete(() =>
        {
            MainObj.Show();
            callback?.Invoke();
        });
    }

    public virtual void ItemFade(TweenCallback callback = null)//道具消失的动画
    {
        // Collapses the root's X scale to 0 in 0.2 seconds, then runs the callback.
        transform.DOScaleX(0,0.2f).OnComplete(callback);
    }
    public int GetTaskAchieveID()//返回成就key值
    {
        // Requires InitControlAndID to have run first, otherwise controller is null.
        return controller.achievementID;
    }



    //展示找到特效
    [InspectorLabelChange("是否展示提示光效",true)]
    public bool isShowTipsEffect = true;

    ATFoundEffect atFoundEffect;
    public void ShowEffect()
    {
        atFoundEffect = PoolManager.Instance.atFindEffect.Get<ATFoundEffect>(transform);
        // The effect gets the content sprite's size and a sorting order one below it, so it draws
        // behind the item.
        atFoundEffect.Play(ElementContent.SprteR.size, ElementContent.SprteR.sortingOrder - 1);
    }

    ATShowNameModel nameModel;
    [Space(20)]
    [InspectorLabelChange("是否展示名字", true)]
    public bool isShowName = true;
    [InspectorLabelChange("物体展示名称", true)]
    public string taskItemName = "测试名称";
    [InspectorLabelChange("是否使用自定义颜色", true)]
    public bool isSetColor = false;
    [InspectorLabelChange("新颜色", true)]
    public Color startColor = new Color(255 / 255.0f, 255 / 255.0f, 162 / 255.0f);//开始颜色 金色
    /// <summary>
    /// 展示名称
    /// </summary>
    public void ShowNameInfo(Color color)
    {
        // isSetColor picks the passed color, and otherwise startColor is used. isSetNameOffset
        // shifts only X, so with ChatPos (2, 3, 0) and an offset of 0.5 the label goes to (2.5, 3,
        // 0).
        if (isShowName)
        {
            if (isSetNameOffset)
            {
                nameModel = LevelSceneMananger.Instance.GetNameModel(isTopElement);
                if (isSetColor)
                {
                    nameModel.Play(taskItemName, ChatPos.position + new Vector3(nameOffSet, 0, 0), color);
                }
                else
                {
                    nameModel.Play(taskItemName, ChatPos.position + new Vector3(nameOffSet, 0, 0), startColor);
                }
            }
            else
            {
                nameModel = LevelSceneMananger.Instance.GetNameModel(isTopElement);
                if (isSetColor)
                {
                    nameModel.Play(taskItemName, ChatPos.position, color);
                }
                else
                {
                    nameModel.Play(taskItemName, ChatPos.position, startColor);
                }
            }
        }
    }

    //偏移
    [InspectorLabelChange("是否偏移名称",true)]
    public bool isSetNameOffset = false;
    [InspectorLabelChange("名称偏移，X轴上的偏移",true)]
    public float nameOffSet = 0f;
}
