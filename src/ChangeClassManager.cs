public class ChangeClassManager
{
    private static ChangeClassManager _instance = null;
    public static ChangeClassManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChangeClassManager();
            }

            return _instance;
        }
    }
    
    /// <summary>  
    /// 경험치업 인덱스
    /// </summary> 
    public int m_nExperienceIndex { get; set; }

    /// <summary>  
    /// 전직 상태
    /// </summary> 
    public bool m_bClassChange { get; set; }

    public void Initialize() { }

    /// <summary>  
    /// 전직하기.
    /// </summary> 
    public void SetChangeClass(int nClass)
    {
        CSlotInfo pSlotInfo = GameGlobal.m_pSlotInfo;

        // The item is consumed only when the current class % 3 != 1; classes 1, 4, 7 and so on
        // change for free. The old class must be read before it is overwritten below.
        if (pSlotInfo.nClass % 3 != 1)
            Inventory.Instance.SubtractFuncItem(ItemManager.FUNCITEM_CLASSCHANGE, 1);

        // 새로운 전직정보를 넘겨준다.
        pSlotInfo.nClass = nClass;

        // 전직을 하였으니, 스킬과 기초 스텟을 전직에 맞게 만들어줘야 한다.
        Hero.Instance.Hero_ReLoad();

        // 전직 내용의 반영
        SkillManager.Instance.SetSkill_Init();
        HeroAbilityManager.Instance.CostumeChange();

        m_bClassChange = true;
        // Refunds 3 points per level above 1, so level 20 gives 57. Invested stats are zeroed next
        // so that the points are not counted twice.
        pSlotInfo.prStatPoint.SetValue((pSlotInfo.prLevel.GetValue() - 1) * 3);

        // 투자한 스탯포인트 모두 초기화 시키기
        for (int i = 0; i < (int)eINVEST_STAT_TYPE.EInvest_Max; ++i)
        {
            pSlotInfo.prInvestStat[i].SetValue(0);
        }

        NotificationManager.ChangeStatus(NotificationManager.TYPE_INFO_STAT, true);
    }	
}
