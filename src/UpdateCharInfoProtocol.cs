/*
 * Sends character data to the server and reads no reply body. The chosen type decides whether the
 * saved town or the current base combat stats are written.
 */
using Lidgren.Network;

// 캐릭터 정보 갱신
public class UpdateCharInfoProtocol : GameProtocol 
{
    public const int PROTOCOL = 101;

    public const int TYPE_TOWNSAVE = 1;
    public const int TYPE_COMBAT = 2;
    public const int TYPE_TOWNMAP = 3;

    /// <summary>
    /// Passes false for IsProgress, unlike the other packets here, which use the default true.
    /// </summary>
    public UpdateCharInfoProtocol() : base(PROTOCOL, false) { }

    #region Property
    public int Type { get; set; }
    #endregion // Property

    #region Public Method
    public override void Convert(NetOutgoingMessage msg)
    {
        msg.Write(Type);

        CSlotInfo info = GameGlobal.m_pSlotInfo;
        // TownSave writes nSaveTown. Combat and TownMap write four ints in order: the class's
        // attack ability, critical damage, HP and MP. Any other type sends only the type.
        switch (Type)
        {
            case (int)eSTATUS_PROT_TYPE.EStatus_Prot_SaveTypes_TownSave:
                msg.Write(info.nSaveTown);
                break;  
            case (int)eSTATUS_PROT_TYPE.EStatus_Prot_SaveTypes_Combat:
            case (int)eSTATUS_PROT_TYPE.EStatus_Prot_SaveTypes_TownMap:
                {
                    HeroAbilityManager heroMgr = HeroAbilityManager.Instance;
                    // The attack value is read through the ability type that AbilityManager maps
                    // from the character's class.
                    int ndx = AbilityManager.Instance.GetClassAbilityType(info.nClass);
                    int atk = heroMgr.GetHeroBasicAbility(ndx);
                    int crt = heroMgr.GetHeroBasicAbility((int)eABILITY_TYPE.EAbil_CRT_DMG);
                    int hp = heroMgr.GetHeroBasicAbility((int)eABILITY_TYPE.EAbil_HP);
                    int mp = heroMgr.GetHeroBasicAbility((int)eABILITY_TYPE.EAbil_MP);
                    msg.Write(atk);
                    msg.Write(crt);
                    msg.Write(hp);
                    msg.Write(mp);
                }
                break;
        }
    }

    public override void Parse(NetIncomingMessage msg)
    {
        
    }
    #endregion // Public Method
}
