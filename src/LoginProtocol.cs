/*
 * Account and character-setting requests: binding or unbinding an account, and changing class,
 * hotkey and difficulty. Each sends a small fixed body. The class, hotkey and difficulty packets
 * then update local managers in OnComplete, from the reply or from their own request values.
 */
using System.Collections.Generic;
using Lidgren.Network;
using server;

// 연동
public class BindAccountProtocol : GameProtocol
{
    public const int PROTOCOL = 30002;

    public BindAccountProtocol() : base(PROTOCOL) { }

    #region Property
    public int LoginType           { get; set; }
    public string ID               { get; set; }
    public string Email            { get; set; }
	#endregion // Property

	#region Public Method
	public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(LoginType);
        msg.Write(ID);
        msg.Write(Email);
    }

    /// <summary>
    /// No reply body is read for a bind request.
    /// </summary>
    public override void Parse(NetIncomingMessage msg) { }
    #endregion // Public Method
}

// 미연동으로 되돌리기
public class DeleteAccountProtocol : GameProtocol
{
    public const int PROTOCOL = 30001;

    public DeleteAccountProtocol() : base(PROTOCOL) { }

    #region Public Method
    /// <summary>
    /// Only the protocol id is sent, and no reply body is read.
    /// </summary>
    public override void Convert(NetOutgoingMessage msg)
    {
    }

    public override void Parse(NetIncomingMessage msg)
    {
    }
    #endregion // Public Method
}

// 캐릭터 클래스 변경
public class ChangeClassProtocol : GameProtocol
{
    public const int PROTOCOL = 124;

	#region Private Parameter
	private int _ChangedCode;
	#endregion // Private Parameter

	public ChangeClassProtocol() : base(PROTOCOL) { }

	#region Property
	public int ChangeClass { get; set; }
    #endregion // Property

	#region Public Method
	public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(ChangeClass);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        _ChangedCode = msg.ReadInt32();
    }

    public override void OnComplete()
    {
        // The class-change work runs only when the returned code is nonzero; that code becomes the
        // new item code for matching weapons.
        if(_ChangedCode != GameProtocol.RESULT_SUCCESS)
        {
            int prev = GameGlobal.m_pSlotInfo.nClass;

            Inventory inv = Inventory.Instance;
            Dictionary<long, CItem>.Enumerator itr = inv.GetItems();
            while (itr.MoveNext())
            {
                CItem item = itr.Current.Value;

                int category = Util.GetCategory(item.nCode);
                int type = Util.GetType(item.nCode);
                // Only items of category WEAPON and type EQUIP_WEAPON whose table class equals the
                // current nClass are rewritten. For example, with prev 3, a weapon whose
                // EQUIP_CHAR is 3 gets _ChangedCode, and one with 4 is left alone.
                if (category != (int)eHANDLE_CATEGORY.WEAPON ||
                    type != DataType.EQUIP_WEAPON) { continue; }

                int itemClass = DataUtil.GetInfo(item.nCode, DataOffset.EQUIP_CHAR);
                if (prev != itemClass) { continue; }

                item.nCode = _ChangedCode;
            }

            //changeclass
            ChangeClassManager.Instance.SetChangeClass(ChangeClass);

            //Quest
            QuestManager.Instance.System_QuestCheck();

            //send updatecharinfo
            UpdateCharInfoProtocol updateProt = (UpdateCharInfoProtocol)ProtocolFactory.Create(server.ProtocolGameServer.UPDATE_CHARACTER);
            // The combat type makes the update packet write the current base attack, critical
            // damage, HP and MP.
            updateProt.Type = (int)eSTATUS_PROT_TYPE.EStatus_Prot_SaveTypes_Combat;
            GameNetwork.Instance.SendProtocol(updateProt);
        }
    }
	#endregion // Public Method
}

// 단축키 변경
public class ChangeHotkeyProtocol : GameProtocol
{
	public const int PROTOCOL = 105;

	public ChangeHotkeyProtocol() : base(PROTOCOL) { }

	#region Property
	public int Code { get; set; }
	#endregion // Property

	#region Public Method
	public override void Convert(NetOutgoingMessage msg)
	{
		// The code is sent wrapped in a HotKey, and all of that object's properties are written.
		HotKey key = new HotKey();
		key.Code = Code;
		msg.WriteAllProperties(key);
	}

	public override void Parse(NetIncomingMessage msg)
	{
	}

	public override void OnComplete()
	{
		// The reply body is ignored; the locally requested Code is applied once the server
		// answers.
		HotkeyManager.Instance.Hotkey_Setting(0, Code);
	}
    #endregion // Public Method
}

// 난이도 조절
public class ChangeModeProtocol : GameProtocol
{
    public const int PROTOCOL = 189;

    public ChangeModeProtocol() : base(PROTOCOL) { }

	#region Property
	public int ChangeMode       { get; set; }
    private int _CurrentGold    { get; set; }
    private int _ChangeMode     { get; set; }
    #endregion // Property

    #region Public Method
    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(ChangeMode);
    }

    public override void Parse(NetIncomingMessage msg)
    {
        // The reply gives the applied mode first, then the gold balance.
        _ChangeMode = msg.ReadInt32();
        _CurrentGold = msg.ReadInt32();
    }

    public override void OnComplete()
    {
		Inventory.Instance.SetApplyGold(_CurrentGold);
		GameGlobal.m_pSlotInfo.prDifficulty.SetValue(_ChangeMode);
		// The toast uses one text key for easy mode and the other for every other mode.
		Singleton<ToastManager>.Instance.ShowMessage(86, _ChangeMode == (int)eDIFFICULTY.EDifficulty_Easy ? Lean.LeanLocalization.GetText("UI_TEXT_709") : Lean.LeanLocalization.GetText("UI_TEXT_710"));
	}
	#endregion // Public Method
}
