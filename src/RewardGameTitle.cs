using UnityEngine;

//倒计时及标题的显示类
public class RewardGameTitle : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
