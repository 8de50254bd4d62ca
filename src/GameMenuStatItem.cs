/*
 * References for one stat row's plus/minus buttons and four texts; no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenuStatItem : MonoBehaviour
{
	public Button BtnPlusStat;
	public Button BtnMinusStat;

	public Text TxtElixir;
	public Text TxtBasicStat;
	public Text TxtPlusStat;
	public Text TxtRecommend;
}
