/*
 * Holds one guild store entry and routes its item code and bundle into either a CItem or a
 * CPetInfo, depending on the code's category.
 */
using System;
public class GuildStoreItem
{
    private int _ItemCode;
    private int _Bundle;

    public CItem pItem = new CItem();
    public CPetInfo pPet = new CPetInfo();

    public int Code { get; set; }
    public int Type { get; set; }
    public int ItemCode
    {
        get
        {
            return _ItemCode;
        }
        set
        {
            _ItemCode = value;
            // Category 4 gives Type 1, which is stored in pItem; any other category goes to pPet.
            Type = (Util.GetCategory(_ItemCode) == 4) ? 1 : 0;
            _SetItemCode(_ItemCode);
        }
    }
    public int Bundle
    {
        get
        {
            return _Bundle;
        }
        set
        {
            _Bundle = value;
            // Bundle is routed by the current Type, so ItemCode must be set first; if Bundle is
            // set earlier, it follows the previous Type, which starts at 0 (pet).
            _SetItemBundle(_Bundle);
        }
    }
    public int Cost { get; set; }

    private void _SetItemCode(int code)
    {
        if(Type == 1)
        {
            pItem.nCode = code;
        }
        else
        {
            pPet.Code = code;
        }
    }

    private void _SetItemBundle(int bundle)
    {
        if (Type == 1)
        {
            pItem.prBundle.SetValue(bundle);
        }
        else
        {
            pPet.prClass.SetValue(bundle);
        }
    }
}
