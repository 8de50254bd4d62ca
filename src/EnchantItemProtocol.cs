/*
 * Three item-upgrade exchanges that share one shape: Convert writes the target item id and
 * material data, Parse reads the gold balance and the upgrade result, and OnComplete writes these
 * into the target item and deletes or shrinks the used materials. Enchant sends a counted list of
 * materials and gets back an enchant level and exp. Smelt sends only the target id and gets back a
 * full item record plus the remaining material bundle count. Transcend sends a target and one
 * material and gets back a transcend value.
 */
using System;
using System.Collections.Generic;


using Lidgren.Network;

public class EnchantItemProtocol : GameProtocol
{
	public const Int32 PROTOCOL = 111;

	private Int32 _CurrentGold;

	private Int32 _CurrentEnchant;

	private Int32 _CurrentExp;

	/// <summary>
	/// The caller fills this before sending. Convert writes it, and OnComplete later removes the
	/// same ids from the inventory, so its contents must not change between the request and the
	/// reply.
	/// </summary>
	public List<Int64> MaterialIDS = new List<Int64>();

	public EnchantItemProtocol() : base(PROTOCOL, true)
	{
	}

	public Int64 TargetID
	{
		get;
		set;
	}

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(TargetID);
		// The count goes before the ids so the reader knows how many Int64 values follow. An empty
		// list sends just a 0.
		Int32 _count = MaterialIDS.Count;
		msg.Write(_count);
		for (Int32 i = 0; i < _count; i++)
		{
			msg.Write(MaterialIDS[i]);
		}
	}

	public override void Parse(NetIncomingMessage msg)
	{
		_CurrentGold = msg.ReadInt32();
		_CurrentEnchant = msg.ReadInt32();
		_CurrentExp = msg.ReadInt32();
	}

	public override void OnComplete()
	{
		Inventory instance = Inventory.Instance;
		instance.SetApplyGold(_CurrentGold);
		CItem item = instance.GetItem(TargetID);
		item.prUpGrade.SetValue(_CurrentEnchant);
		item.nCurExp = _CurrentExp;
		Int32 count = MaterialIDS.Count;
		for (Int32 i = 0; i < count; i++)
		{
			instance.RemoveItem(MaterialIDS[i]);
		}
		// Mission progress is the number of materials consumed, so enchanting with three materials
		// adds 3.
		Singleton<MissionManager>.Instance.AddMission(3, count, true);
		Int32 _type = Util.GetType(item.nCode);
		if (_type == 0)
		{
			Singleton<MissionManager>.Instance.AddMission(27, count, true);
		}
	}
}

public class SmeltItemProtocol : GameProtocol
{
	public const Int32 PROTOCOL = 113;

	private Int32 _CurrentGold;

	private Int32 _CurrentMaterialCount;

	private server.EquipItem _ReceivedItem;

	public SmeltItemProtocol() : base(PROTOCOL, true)
	{
	}

	public Int64 TargetID
	{
		get;
		set;
	}

	public Int64 MaterialID
	{
		get;
		set;
	}

	public override void Convert(NetOutgoingMessage msg)
	{
		// Only the target id is sent. OnComplete still uses MaterialID to find the material item,
		// so the caller must set it anyway.
		msg.Write(TargetID);
	}

	public override void Parse(NetIncomingMessage msg)
	{
		_CurrentGold = msg.ReadInt32();
		_CurrentMaterialCount = msg.ReadInt32();
		_ReceivedItem = new server.EquipItem();
		msg.ReadAllProperties(_ReceivedItem);
	}

	public override void OnComplete()
	{
		Singleton<SoundManager>.Instance.Sound_Play(107, true);
		Inventory instance = Inventory.Instance;
		instance.SetApplyGold(_CurrentGold);
		CItem item = instance.GetItem(TargetID);
		item.ConvertFromServer(_ReceivedItem);
		// A remaining count of 0 means the material stack is used up, so the item is removed. Any
		// other value becomes the new stack size; for example, 4 left sets the bundle to 4.
		if (_CurrentMaterialCount == 0)
		{
			instance.RemoveItem(MaterialID);
		}
		else
		{
			instance.GetItem(MaterialID).prBundle.SetValue(_CurrentMaterialCount);
		}
		BroadObtainManager.Check(4, item);
	}
}

public class TranscendItemProtocol : GameProtocol
{
	public const Int32 PROTOCOL = 114;

	private Int32 _CurrentGold;

	private Int32 _ReceivedTrans;

	public TranscendItemProtocol() : base(PROTOCOL, true)
	{
	}

	public Int64 TargetID
	{
		get;
		set;
	}

	public Int64 MaterialID
	{
		get;
		set;
	}

	public override void Convert(NetOutgoingMessage msg)
	{
		msg.Write(TargetID);
		msg.Write(MaterialID);
	}

	public override void Parse(NetIncomingMessage msg)
	{
		_CurrentGold = msg.ReadInt32();
		_ReceivedTrans = msg.ReadInt32();
	}

	public override void OnComplete()
	{
		Singleton<SoundManager>.Instance.Sound_Play(107, true);
		Inventory instance = Inventory.Instance;
		instance.SetApplyGold(_CurrentGold);
		CItem item = instance.GetItem(TargetID);
		item.prTranscend.SetValue(_ReceivedTrans);
		instance.RemoveItem(MaterialID);
		BroadObtainManager.Check(9, item);
		if (item.prClass.GetValue() == 5)
		{
			Singleton<MissionManager>.Instance.AddMission(17, 1, false);
		}
	}
}
