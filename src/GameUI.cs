using UnityEngine;

/// <summary>
/// Holds the combat UI of the current battle scene. The scenes run their map loop only while it
/// is shown; menus hide it while they are open.
/// </summary>
public class GameUI
{
	static GameUI _instance = null;

	// 전투 UI (BaseCombatUI 가 활성화될 때 등록)
	private GameObject m_pCombatUI = null;

	public static GameUI Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new GameUI();
			}

			return _instance;
		}
	}

	public void RegisterCombatUI(GameObject pCombatUI)
	{
		m_pCombatUI = pCombatUI;
	}

	public void ShowCombatUI()
	{
		if(m_pCombatUI != null)
		{
			m_pCombatUI.SetActive(true);
		}
	}

	public void HideCombatUI()
	{
		if(m_pCombatUI != null)
		{
			m_pCombatUI.SetActive(false);
		}
	}

	/// <summary>
	/// False when no combat UI is registered or the registered one was destroyed with its scene.
	/// </summary>
	public bool IsShowCombatUI()
	{
		return m_pCombatUI != null && m_pCombatUI.activeSelf;
	}
}
