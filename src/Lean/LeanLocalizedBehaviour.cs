/*
 * Base component that shows the string for Key from LeanLocalization.GetText through the
 * subclass's UpdateTranslation. It listens to OnLocalizationChanged only while enabled and
 * refreshes once on enable.
 */
using UnityEngine;

namespace Lean
{
    public abstract class LeanLocalizedBehaviour : MonoBehaviour
    {
        public string Key;

        public abstract void UpdateTranslation(string value);

        public void UpdateLocalization()
        {
            // An empty Key leaves the current content untouched.
            if (string.IsNullOrEmpty(Key) == true)
                return;

            UpdateTranslation(LeanLocalization.GetText(Key));
        }
        
        protected virtual void OnEnable()
        {
            LeanLocalization.OnLocalizationChanged += this.UpdateLocalization;

            UpdateLocalization();
        }

        protected virtual void OnDisable()
        {
            LeanLocalization.OnLocalizationChanged -= this.UpdateLocalization;
        }
    }
}
