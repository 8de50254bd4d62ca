/*
 * Listener contract for popup click and cancel-button events, with warning 0414 disabled.
 */
#pragma warning disable 0414

namespace IgaworksUnityAOS
{
    internal interface IgawLiveOpsPopupUnityEventListener
    {
        void onPopupClick();
        void onCancelPopupBtnClick();
    }
}
