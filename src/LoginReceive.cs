/*
 * Character-select packets for listing, creating and deleting characters. The list reply is read
 * into CharInfo records during Parse. OnComplete converts them in order to CSlotInfo objects and
 * hands them to LoginManager.
 */
using System.Collections.Generic;
using Lidgren.Network;
using server;

// 캐릭터 리스트
public class CharacterListProtocol : GameProtocol
{
    public const int PROTOCOL = 2;
    
    private List<CharInfo> _CharsInfo;

    public CharacterListProtocol() : base(PROTOCOL) { }

    #region Property
    public int CharCount { get; private set; }
    public int MaxSlot { get; private set; }
    #endregion // Property

    #region Public Method
    public override void Convert(NetOutgoingMessage msg) { }

    public override void Parse(NetIncomingMessage msg)
    {
        // The reply holds the max slot count, then the character count, then that many CharInfo
        // records read property by property.
        MaxSlot = msg.ReadInt32();

        CharCount = msg.ReadInt32();
        // A count of zero yields an empty list, so LoginManager receives an empty slot list.
        _CharsInfo = new List<CharInfo>(CharCount);
        for (int i = 0; i < CharCount; ++i)
        {
            CharInfo info = new CharInfo();
            msg.ReadAllProperties(info);
            _CharsInfo.Add(info);
        }
    }

    public override void OnComplete()
    {
        LoginManager.Instance.MaxSlot = MaxSlot;
        
        List<CSlotInfo> infoList = new List<CSlotInfo>(_CharsInfo.Count);
        for (int i = 0; i < _CharsInfo.Count; ++i)
        {
            // Each slot is built from the server's CharIdx before the rest of the record is
            // converted into it.
            CSlotInfo info = new CSlotInfo(_CharsInfo[i].CharIdx);
            info.ConvertFromServer(_CharsInfo[i]);

            infoList.Add(info);
        }

        LoginManager.Instance.InputList(infoList);
    }
    #endregion // Public Method
}

// 캐릭터 생성
public class CreateCharProtocol : GameProtocol
{
    public const int PROTOCOL = 3;

    public const int RESULT_FAIL_OVERLAP = -1;
    public const int RESULT_FAIL_ALREADY = -2;
    public const int RESULT_FAIL_BANWORD = -3;

    public CreateCharProtocol() : base(PROTOCOL) { }

    #region Property
    public int ClassIndex { get; set; }
    public string Name { get; set; }
    
    public long CharID { get; private set; }
    #endregion // Property

    #region Public Method
    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(ClassIndex);
        msg.Write(Name);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        // The reply is a full CharInfo record, but only its CharIdx is kept as CharID.
        CharInfo info = new CharInfo();
        msg.ReadAllProperties(info);
        
        CharID = info.CharIdx;
    }
    #endregion // Public Method
}

// 캐릭터 삭제
public class DeleteCharProtocol : GameProtocol
{
    public const int PROTOCOL = 5;

    public DeleteCharProtocol() : base(PROTOCOL) { }

    #region Property
    public long CharID { get; set; }
    #endregion // Property

    #region Public Method
    public override void Convert(NetOutgoingMessage msg)
    {
        // Only the character ID is sent, and no reply body is read.
        msg.Write(CharID);
    }

    public override void Parse(NetIncomingMessage msg) { }
    #endregion // Public Method
}
