/*
 * Base for every network packet: a subclass fixes its protocol id in the constructor. Convert
 * writes the body after that id, Parse reads a reply, and OnComplete applies it once the owning
 * network processes it.
 */
using System;
using Lidgren.Network;

public abstract class GameProtocol
{
    public const int RESULT_SUCCESS = 0;
    public const int RESULT_FAIL = 1;

    protected Action pListener;

    public GameProtocol(int protocol, bool isProgress = true)
    {
        Protocol = protocol;
        IsProgress = isProgress;
    }

    #region Property
    public int Protocol { get; private set; }
    public int UniqueKey { get; set; }
    public bool IsProgress { get; set; }
    public int Result { get; set; }
    #endregion // Property

    #region Public Method
    public abstract void Convert(NetOutgoingMessage msg);
    public abstract void Parse(NetIncomingMessage msg);

    public virtual void Initilize() { }
    /// <summary>
    /// The listener fires at most once; it is cleared after the call, so a second OnFinish does
    /// nothing until SetListener is called again.
    /// </summary>
    public virtual void OnFinish() 
    {
        if (pListener != null)
        {
            pListener();
        }

        pListener = null;
    }

    public virtual void OnComplete() { }
    #endregion // Public Method
    
    #region Listener
    public void SetListener(Action listener) { pListener = listener; }
    #endregion // Listener
}
