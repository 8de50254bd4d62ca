/// <summary>
/// Counts consecutive hits: SetCombo raises the count and resets the timer in game mode 0, and each
/// Combo_Proc call advances the timer, ending the combo after more than 30 calls without a hit and
/// reporting the reached count to mission 15 first.
/// </summary>
public class ComboManager
{
    public CCombo m_pCombo = new CCombo();

    private static ComboManager _instance = null;

    public static ComboManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ComboManager();
            }
            return _instance;
        }
    }

    public void Initialize()
    {

    }

    public void Combo_Init()
    {
        m_pCombo.nCombo = 0;
        m_pCombo.nComboTime = 0;
        m_pCombo.nComboFrame = -1;
    }

    public void Combo_Proc()
    {
        // Example: after SetCombo, the 31st Combo_Proc call makes nComboTime 31 and resets the
        // combo, with nComboFrame back to -1.
        if (++m_pCombo.nComboTime > 30)
        {
            if (m_pCombo.nCombo > 0)
            {
                // 콤보 개선 미션 : MISSION_COMBO = 15
                Singleton<MissionManager>.Instance.ApplyMaxMission(15, m_pCombo.nCombo);
            }
            Combo_Init();
        }
    }

    public void SetCombo()
    {
        if (GameInfoManager.Instance.m_nGameMode != 0)
        {
            return;
        }

        m_pCombo.nCombo++;
        m_pCombo.nComboTime = 0;
        if (m_pCombo.nComboFrame < 0)
        {
            m_pCombo.nComboFrame = 0;
        }
    }
}
