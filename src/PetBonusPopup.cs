/*
 * Shows the pet bonus totals beside a picture of the current hero. Labels come from a fixed set of
 * localization keys, and values come from the pet manager by position. Close returns result 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PetBonusPopup : BasePopup
{
    public const string PATH = "prefabs/popup/etc/pet_bonus_popup";

    /// <summary>
    /// Label keys by row position; TxtName may have at most five entries, or the label loop indexes
    /// past this array.
    /// </summary>
    private static readonly string[] NAME = {
        "UI_TEXT_227", "UI_TEXT_39", "UI_TEXT_672", "UI_TEXT_673", "UI_TEXT_26"
    };

    public HeroRawImage ObjHero;

    public Button BtnClose;
    public Text[] TxtName;
    public Text[] TxtValue;

    public PetBonusPopup() : base(PATH)
    { }

    protected override void Awake()
    {
        base.Awake();

        BtnClose.onClick.AddListener(() =>
        {
            _ClosePopup(1);
        });
    }

    private void Start()
    {
        for (int i = 0; i < TxtName.Length; ++i)
        {
            TxtName[i].text = Lean.LeanLocalization.GetText(NAME[i]);
        }

        for (int i = 0; i < TxtValue.Length; ++i)
        {
            // Value row i uses bonus slot i, so TxtValue must be ordered the same way as the bonus
            // slots.
            TxtValue[i].text = PetManager.Instance.m_pPetBonus.GetBonusToString(i);
        }

        _RefreshHeroSprite();
    }

    private void _RefreshHeroSprite()
    {
        // Draws the hero with the current slot's wing setting; animation 0 is selected after the
        // sprite is set.
        ObjHero.SetSprite(Hero.Instance.m_pHero.pSpr, GameGlobal.m_pSlotInfo.nWing);
        ObjHero.AniNo = 0;
    }
}
