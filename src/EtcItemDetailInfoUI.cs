using UnityEngine;
using UnityEngine.UI;
using Sunny;

/// <summary>
/// Detail panel for consumables and other items: name and description only.
/// </summary>
public class EtcItemDetailInfoUI : MonoBehaviour
{
	public Text TxtTitle;      //제목 : 선율의 곡조 
	public Text TxtDesc;      //설명 : 소비하면 트레모의 선율 을 부를 수 있습니다.

	public void RefreshInfo(CItem item)
	{
		TxtTitle.color = DefineColor.IVORY;       //색상 
		TxtTitle.text = DataUtil.GetText(item.nCode, 0, true);    //이름 
		// The description is prefixed with a dash.
		TxtDesc.text = string.Format("-{0}", DataUtil.GetText(item.nCode, 1, true));      //설명 
	}
}
