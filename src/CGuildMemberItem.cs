/*
 * Extends the common player fields with guild-specific values and fills them by reading a received
 * byte buffer field by field.
 */
using UnityEngine;

public class CGuildMemberItem : CCommonUserItem
{
    public int nDonate;
    public int nLogOut;
    public bool nAttend;
    public int nAncientSocre;

    /// <summary>
    /// Receives the 20 name bytes copied during ParseInfo.
    /// </summary>
    private byte[] pUserName = new byte[20]; //To get User Name 

    public CGuildMemberItem()
    {

    }

    public override void Initilize()
    {
        base.Initilize();

        nDonate = 0;
        nLogOut = 0;
        nAttend = false;

        nAncientSocre = 0;
    }

    public void ParseInfo(byte[] rbuf, int[] nSkip)
    {
        nDBID = ByteUtil.ToLong(rbuf, nSkip);               Util.ArrayCopy(rbuf, nSkip, pUserName, 20);         nClass = (rbuf[(nSkip[0])++] & 0xFF);
        nLevel = (rbuf[(nSkip[0])++] & 0xFF);           int n = (rbuf[(nSkip[0])++] & 0xFF);                int n1 = (rbuf[(nSkip[0])++] & 0xFF);               nPvpGrade = (rbuf[(nSkip[0])++] & 0xFF);
        nDonate = ByteUtil.ToInt(rbuf, nSkip);              nLogOut = ByteUtil.ToInt(rbuf, nSkip);              nAttack = ByteUtil.ToInt(rbuf, nSkip);              nDefence = ByteUtil.ToInt(rbuf, nSkip);
        nAttend = (ByteUtil.ToInt(rbuf, nSkip) == 1);   nPetBattleGrade = (rbuf[(nSkip[0])++] & 0xFF);
    }

    public void CopyTo(CGuildMemberItem item)
    {
        base.CopyTo(item);

        item.nDonate = nDonate;
        item.nLogOut = nLogOut;
        item.nAttend = nAttend;
        
        item.nAncientSocre = nAncientSocre;
    }
}
