/*
 * Empty list panel that adds nothing to BaseListPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEventSeedBuyPanel : BaseListPanel
{
}
