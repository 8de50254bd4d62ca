/*
 * Localized image component whose only action is to put in FallbackSprite when it gets a null path
 * and AllowFallback is set; any other path leaves the sprite as it is.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lean
{
    [RequireComponent(typeof(Image))]
    [AddComponentMenu("Lean/Localized Image")]
    [ExecuteInEditMode]
    public class LeanLocalizedImage : LeanLocalizedBehaviour
    {
        public bool AllowFallback = false;
        public Sprite FallbackSprite;

        public override void UpdateTranslation(string path)
        {
            var image = GetComponent<Image>();

            if (path == null)
            {
                if (AllowFallback == true)
                    image.sprite = FallbackSprite;
            }
        }
    }
}
