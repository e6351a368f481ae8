/*
 * Builds a modal prompt as a new GameObject holding title text, body text and two buttons, and
 * serves as a coroutine yield instruction that keeps waiting until the box is closed. Show
 * registers each box in a static list. A button click or CloseAll runs Close, which marks the box
 * closed, unregisters it and destroys its object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 模态提示框：标题、内容与“确定/取消”两个按钮。yield return 它会等到关闭。
/// 按钮为场景中的 MessageBox/OK 与 MessageBox/No。
/// </summary>
public class MessageBox : CustomYieldInstruction
{
    public enum EventId
    {
        OK,
        No
    }

    private static readonly List<MessageBox> _showed = new List<MessageBox>();

    private GameObject _root;
    private bool _isClosed;

    public bool isOk { get; private set; }

    public event Action<EventId> onComplete;

    /// <summary>
    /// Coroutines resume once _isClosed is set, and only Close sets it.
    /// </summary>
    public override bool keepWaiting => !_isClosed;

    public static MessageBox Show(string title, string text, string ok = "确定", string no = "取消")
    {
        var mb = new MessageBox();
        mb._root = new GameObject("MessageBox");
        mb.AddText("Title", title);
        mb.AddText("Text", text);
        mb.AddButton("OK", ok, EventId.OK);
        mb.AddButton("No", no, EventId.No);
        _showed.Add(mb);
        Debug.Log(string.Format("[MessageBox] {0}：{1}（OK={2} / No={3}）", title, text, ok, no));
        return mb;
    }

    public static void CloseAll()
    {
        // Iterates a copy because Close removes each box from _showed during the loop.
        foreach (var mb in _showed.ToArray())
        {
            mb.Close();
        }
    }

    private void AddText(string name, string content)
    {
        var go = new GameObject(name);
        go.transform.SetParent(_root.transform, false);
        go.AddComponent<Text>().text = content;
    }

    private void AddButton(string name, string label, EventId id)
    {
        var go = new GameObject(name);
        go.transform.SetParent(_root.transform, false);
        go.AddComponent<Text>().text = label;
        go.AddComponent<Button>().onClick.AddListener(() =>
        {
            // isOk is set and the box closed before onComplete fires, so handlers already see the
            // result and a finished yield.
            isOk = id == EventId.OK;
            Close();
            onComplete?.Invoke(id);
        });
    }

    private void Close()
    {
        _isClosed = true;
        _showed.Remove(this);
        UnityEngine.Object.Destroy(_root);
    }
}
