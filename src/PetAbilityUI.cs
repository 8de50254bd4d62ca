/*
 * Shows one pet ability row: RefreshInfo activates the row, then fills the icon and the localized
 * name from the ability type, and writes the value with thousands commas.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetAbilityUI : MonoBehaviour
{
    public Image ImgIcon;

    public Text TxtName;
    public Text TxtValue;

    private IconPool pIconPool;

    void Awake() {

        pIconPool = IconPool.Instance;
    }	

    public void RefreshInfo(int type, int value)
    {
        gameObject.SetActive(true);

        ImgIcon.sprite = pIconPool.GetAbilityIcon(type);
        TxtName.text = Lean.LeanLocalization.GetText(AbilityManager.STRING_ABILITY[type]);
        TxtValue.text = Util.ValueAddComma( value );
    }
}
