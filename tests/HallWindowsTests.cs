using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Hall windows: daily sign-in (issue 6), warehouse and purchasing (issue 7).</summary>
public class HallWindowsTests
{
    /// <summary>
    /// Adds T at the path and, as the prefab would, gives each empty engine-typed inspector field
    /// (GameObject, Text, Image, Button, CanvasGroup, Transform, ParticleSystem, arrays of them) a
    /// child named after the field.
    /// </summary>
    private static T Ui<T>(string path, Action<T> init = null) where T : Component
    {
        return Scene.Add<T>(path, c => { Wire(c, path); init?.Invoke(c); });
    }

    private static void Wire(Component c, string path)
    {
        for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                var ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                if (ft.Namespace == null || !ft.Namespace.StartsWith("UnityEngine") || !(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))) continue;
                if (f.FieldType.IsArray ? ((Array)f.GetValue(c)).Length > 0 : (UnityEngine.Object)f.GetValue(c) != null) continue;
                var go = Scene.Obj(path + "/" + f.Name);
                object v = ft == typeof(GameObject) ? go : ft == typeof(Transform) ? go.transform : (go.GetComponent(ft) ?? go.AddComponent(ft));
                if (f.FieldType.IsArray) { var a = Array.CreateInstance(ft, 1); a.SetValue(v, 0); v = a; }
                f.SetValue(c, v);
            }
    }

    /// <summary>A button at the path whose onClick runs the action (a persistent listener set in the editor).</summary>
    private static Button Btn(string path, UnityEngine.Events.UnityAction action)
    {
        var b = Scene.Obj(path).GetComponent<Button>() ?? Scene.Obj(path).AddComponent<Button>();
        b.onClick.AddListener(action);
        return b;
    }

    // ---------- issue 6: daily sign-in ----------

    [Fact]
    public void RulesPopupOpensAndClosesOnlyAfterItsFade()
    {
        Scene.Reset("HallRoom");
        var rule = Ui<DailyRuleInfoTC>("Rule", r => r.canvansGroup = r.main.AddComponent<CanvasGroup>());
        Btn("Daily/btn_Rule", rule.OpenWindow);
        Btn("Rule/zhezhao", rule.Z_CLoseWinowWhite);
        Btn("Rule/obj_Close", rule.Z_CLose);

        Assert.True(EngineLoop.Click("Daily/btn_Rule"));
        Assert.True(rule.main.activeSelf);
        Assert.False(rule.obj_Close.activeSelf);
        EngineLoop.Click("Rule/zhezhao");
        Assert.True(rule.main.activeSelf);

        EngineLoop.Run(0.4f);
        Assert.Equal(1f, rule.canvansGroup.alpha);
        Assert.True(EngineLoop.Click("Rule/obj_Close"));
        Assert.False(rule.main.activeSelf);
        Assert.False(rule.zhezhao.activeSelf);
    }
}
