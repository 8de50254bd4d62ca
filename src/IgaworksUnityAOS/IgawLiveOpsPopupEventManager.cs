#pragma warning disable 0414

namespace IgaworksUnityAOS
{
    internal interface IgawLiveOpsPopupUnityEventListener
    {
        void onPopupClick();
        void onCancelPopupBtnClick();
    }
}

namespace IgaworksUnityAOS.IgaworksUnityAOS.IgawLiveOpsPopupEventManager
{
    /// <summary>
    /// This is a separate type from the listener above, so implementing one does not satisfy the
    /// other.
    /// </summary>
    internal interface IgawLiveOpsPopupUnityEventListener
    {
        void onPopupClick();
        void onCancelPopupBtnClick();
    }
}
