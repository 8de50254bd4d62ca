/*
 * Sorts equipped items into up to nine set buckets keyed by set effect, level and class, counts
 * the pieces in each, and sums the bonus values they unlock. ItemOptionManager clears the buckets,
 * feeds items in through RefreshItemInfo, then reads the totals with GetSetItemValue.
 */
using UnityEngine;

public class SetItemInfoManager  
{
	ItemOptionManager cItemOptionManager;
	
	CSetItemInfo[] pSetInfo = new CSetItemInfo[9];
	
	SetItemInfoManager()
	{
		for(int i=0; i<9; i++)
			pSetInfo[i] = new CSetItemInfo();
	}
	
	static SetItemInfoManager _instance = null;
	public static SetItemInfoManager Instance {
		get{
			if(_instance == null) {
				_instance = new SetItemInfoManager();
			}
			return _instance;
		}
	}
	
	public void Initialize()
	{
		cItemOptionManager = ItemOptionManager.Instance;
	}
	
	public void SetItemInfo_Init()
	{
		for(int i=0; i<9; i++)
			SetItemInfo_Init(pSetInfo[i]);
	}
	
	public void SetItemInfo_Init(CSetItemInfo info)
	{
		info.nEffect= 0;
		info.nLevel = 0;
		info.nClass = 0;
		info.nSetOpt1 = 0;
		info.nSetOpt2 = 0;
		info.nSetCount = 0;
	}
	
	/// <summary>
	/// Returns the first bucket that is empty or matching. Buckets fill from the front, so a match
	/// always comes before the first empty one. It returns null when all nine buckets hold other
	/// sets, and the item is then ignored.
	/// </summary>
	public CSetItemInfo SearchSetInfo(int nEffect, int nLevel, int nClass)
	{
		for(int i=0; i < 9; i++)
		{
			CSetItemInfo info = pSetInfo[i];
			
			if(info.nEffect == 0 || (info.nEffect == nEffect && info.nClass == nClass && info.nLevel == nLevel))
				return info;
		}
		
		return null;
	}
	
	public void RefreshItemInfo(CItem pItem)
	{
		int nEffect = DataUtil.GetInfo(pItem.nCode, 1);	// SetEffect에 의해 구분이 되기 때문에 SetEffect가 동일해도 서로 적용될 수 있음 
		CSetItemInfo info = SearchSetInfo(nEffect, pItem.prLevel.GetValue(), pItem.prClass.GetValue());
		
		if(info == null)	return;
		
		info.nEffect		= nEffect;
		info.nLevel			= pItem.prLevel.GetValue();
		info.nClass			= pItem.prClass.GetValue();
		info.nSetOpt1		= DataUtil.GetInfo(pItem.nCode, 18);
		info.nSetOpt2		= DataUtil.GetInfo(pItem.nCode, 19);
		info.nSetCount ++;
	}
	
	/// <summary>
	/// Stops at the first empty bucket. A set's first option counts from two pieces, and its second
	/// only at exactly four.
	/// </summary>
	public int GetSetItemValue(int nKind)
	{
		int ret = 0;
		
		for(int i = 0; i < 9; i++)
		{
			CSetItemInfo info = pSetInfo[i];
			
			if(info.nEffect == 0)	break;
			
			int n1 = DataUtil.GetInfo(info.nSetOpt1, 3);
			int n2 = DataUtil.GetInfo(info.nSetOpt2, 3);
			
			if(nKind == n1 && info.nSetCount >= 2)
			{
				ret += cItemOptionManager.GetItemAddOptValue(info.nLevel, info.nClass, info.nSetOpt1);
			}
			
			if(nKind == n2 && info.nSetCount == 4)
			{
				ret += cItemOptionManager.GetItemAddOptValue(info.nLevel, info.nClass, info.nSetOpt2);
			}
		} 
		
		return ret;
	}
}
