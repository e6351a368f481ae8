using UnityEngine;

public class ChatElement_Item_HGSPB : ChatElement
{
    // Start is called before the first frame update
    void Start()
    {
        Init_Chat();
    }

    public override void Init_Chat(bool setChatstr = false, string _chatStr = "")
    {
        base.Init_Chat(setChatstr,_chatStr);
    }
}
