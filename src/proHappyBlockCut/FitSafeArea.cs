using UnityEngine;

namespace proHappyBlockCut
{
    /// <summary>
    /// Fits the anchors of its RectTransform to the screen's safe area when it starts.
    /// </summary>
    public class FitSafeArea : MonoBehaviour
    {
        void Start()
        {
            RectTransform rect = GetComponent<RectTransform>();
            Rect safe = Screen.safeArea;
            rect.anchorMin = new Vector2(safe.x / Screen.width, safe.y / Screen.height);
            rect.anchorMax = new Vector2((safe.x + safe.width) / Screen.width, (safe.y + safe.height) / Screen.height);
        }
    }
}
