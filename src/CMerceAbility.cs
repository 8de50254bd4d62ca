/*
 * Pairs a cooldown counter with two sprites and a CMerceInfo, all allocated in the constructor so
 * none starts null.
 */
using UnityEngine;

public class CMerceAbility
{
	public int			nCurCoolTime;
	public int			nMaxCoolTime;
	public CSprite		pSpr;			
	public CSprite		pEffectSpr;
	public CMerceInfo	pMerceInfo;	

    public CMerceAbility()
    {
        pSpr        = new CSprite();
        pEffectSpr  = new CSprite();
        pMerceInfo  = new CMerceInfo();
    }
}
