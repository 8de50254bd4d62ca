/*
 * Batches mission progress for upload. InputData appends each mission's code and current count,
 * and Convert writes the number of entries followed by code and count pairs. The reply carries
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


using Lidgren.Network;

public class UpdateMissionProtocol : GameProtocol
{
	public const Int32 PROTOCOL = 166;

	private List<UpdateMissionProtocol._UpdateData> _Items = new List<UpdateMissionProtocol._UpdateData>();

	public UpdateMissionProtocol() : base(PROTOCOL, false)
	{
	}

	public override void Convert(NetOutgoingMessage msg)
	{
		Int32 count = _Items.Count;
		msg.Write(count);
		for (Int32 i = 0; i < count; i++)
		{
			msg.Write(_Items[i].Code);
			msg.Write(_Items[i].Count);
		}
	}

	public override void Parse(NetIncomingMessage msg)
	{
	}

	/// <summary>
	/// The count is captured as a value when this is called, so later changes to the mission are
	/// not reflected. Calling it twice for one mission queues two entries.
	/// </summary>
	public void InputData(CMissionInfo info)
	{
		_Items.Add(new UpdateMissionProtocol._UpdateData(info.Code, info.prCount.GetValue()));
	}

	[StructLayout(LayoutKind.Sequential, Size=1)]
	private struct _UpdateData
	{
		public _UpdateData(Int32 code, Int32 count)
		{
			Code = code;
			Count = count;
		}

		public Int32 Code
		{
			get;
			private set;
		}

		public Int32 Count
		{
			get;
			private set;
		}
	}
}
