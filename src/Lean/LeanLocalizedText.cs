/*
 * Writes the localized string into the sibling Text component and leaves it unchanged when the
 * value is null.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lean
{
    [RequireComponent(typeof(Text))]
    [AddComponentMenu("Lean/Localized Text")]
    [ExecuteInEditMode]
    public class LeanLocalizedText : LeanLocalizedBehaviour
    {
        public override void UpdateTranslation(string value)
        {
            var text = GetComponent<Text>();
            if (value != null)
                text.text = value;
        }
    }
}
