/*
 * Requests one tab of the mailbox and builds the client-side list from the reply. Parse reads a
 * total post count and then a counted run of entries, each an item record followed by its own
 * 64-bit remaining time, which keeps the two lists in step by index. OnComplete pairs them again,
 * turns each time into display text, and hands the list to PostManager under the State it was
 * requested with.
 */
using UnityEngine;
using Lidgren.Network;
using server;
using System.Collections.Generic;

/// <summary>
/// 우편보관함 목록
/// </summary>
public class PostListProtocol : GameProtocol
{
	public const int PROTOCOL = 144;
	public const int TYPE_ITEM = 1;
	public const int TYPE_LOTTERY = 2;

    public int State { get; set; }

    private int _TotalPost;
    private List<PostInfo> _Items;
    private List<long> _RemainTimes;

    public PostListProtocol() 
		: base(PROTOCOL, true)
	{ 
	}
	public override void Convert(NetOutgoingMessage msg)
    {
        // A State of 0 sends TYPE_ITEM and a State of 1 sends TYPE_LOTTERY, while any other State
        // sends 0.
        int tab = 0;
        switch(State)
        {
            case 0: tab = TYPE_ITEM; break;
            case 1: tab = TYPE_LOTTERY; break;
        }

		msg.Write(tab);
	}
	public override void Parse(NetIncomingMessage msg)
    {
        _TotalPost = msg.ReadInt32();

		int iCnt = msg.ReadInt32();
        _Items = new List<PostInfo>(iCnt);
        _RemainTimes = new List<long>(iCnt);

        for (int i = 0; i < iCnt; ++i)
        {
            PostInfo item = new PostInfo();
            msg.ReadAllProperties(item);
            _Items.Add(item);

            _RemainTimes.Add(msg.ReadInt64());
        }
	}
	public override void OnComplete()
    {
        List<CPostInfo> list = new List<CPostInfo>(_Items.Count);

        for (int i = 0; i < _Items.Count; ++i)
        {
            CPostInfo postInfo = new CPostInfo();
            postInfo.ConvertFromServer(_Items[i]);
            postInfo.RemainTime = Util.ConvertTimeToString((int)_RemainTimes[i]);

            list.Add(postInfo);
        }

        PostManager.Instance.InputList(State, list, _TotalPost);
	}
}
