/*
 * One ability row; RefreshInfo shows the row and fills its icon, name and value for either a stat
 * slot or a class or faction bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using Sunny;

public class EquipmentAbilityUI : MonoBehaviour
{
	public Image ImgIcon;
	public Text TxtName;
	public Text TxtValue;

	private IconPool pIconPool;

	void Awake()
	{
		pIconPool = IconPool.Instance;
	}

	/// <summary>
	/// 잡옵과 직업 능력치를 정해진 코드에 따라 데이터를 넣어줍니다. 
	/// </summary>
	/// <param name="type">  -1 직업 , -2 소속 , 1~10 잡옵 </param>
	public void RefreshInfo(int type, int value, int kind = -1)
	{
		gameObject.SetActive(true);
		// Negative types take the icon from kind. The bonus is value×20 for -1 and value×5 for -2,
		// so a class value of 3 passes 60 or 15 to ValueAddPoint.
		if (type < 0)
		{
			ImgIcon.sprite = pIconPool.GetAbilityIcon(kind);
			if (type == -1)
			{
				TxtName.text = Lean.LeanLocalization.GetText("UI_TEXT_174");
				TxtValue.text = string.Format("{0}%", Util.ValueAddPoint(value * 20));
			}
			else if (type == -2)
			{
				TxtName.text = Lean.LeanLocalization.GetText("UI_TEXT_175");
				TxtValue.text = string.Format("{0}%", Util.ValueAddPoint(value * 5));
			}
		}
		else
		{
			ImgIcon.sprite = pIconPool.GetAbilityIcon(type);
			TxtName.text = Lean.LeanLocalization.GetText(AbilityManager.STRING_ABILITY[type]);
			TxtValue.text = Util.ValueAddComma(value);
		}
	}
}
