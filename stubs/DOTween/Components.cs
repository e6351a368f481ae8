// Stand-in for DOTween Pro's animation components (DOTweenAnimation, DOTweenPath) and for the
// DemiLib namespace that some files import without using anything from it.
// The tween such a component builds from its inspector settings is not built here: whoever sets the
// scene up (a test, as the editor would) assigns it to `tween`.
using UnityEngine;

namespace DG.Tweening
{
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        /// <summary>The component's tween (null until one is given).</summary>
        public Tween tween;
    }

    public class DOTweenAnimation : ABSAnimationComponent
    {
        /// <summary>The inspector's duration; kept only (the tween is not rebuilt from it).</summary>
        public float duration = 1f;

        public void DOPlay() { tween.Play(); }
        public void DOPause() { tween.Pause(); }
    }

    public class DOTweenPath : ABSAnimationComponent { }
}

namespace DG.DemiLib
{
    /// <summary>Keeps the namespace present for the files that import it.</summary>
    internal static class DemiLibNamespace { }
}
