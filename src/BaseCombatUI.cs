/*
 * Every combat HUD registers its GameObject with GameUI each time it is enabled.
 */
using UnityEngine;

public class BaseCombatUI : MonoBehaviour 
{
    private void OnEnable()
    {
        GameUI.Instance.RegisterCombatUI(gameObject);
    }
}
