// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIUtility): nothing is drawn,
// and no button is ever pressed. OnGUI is not called by the stand-in's player loop. The copy
// buffer (the device clipboard) keeps what was put in it.
namespace UnityEngine
{
    public class GUISkin : ScriptableObject { }

    public static class GUI
    {
        public static GUISkin skin { get; set; }
        public static bool Button(Rect position, string text) { return false; }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class GUILayout
    {
        public static void Box(string text) { }
    }
}
