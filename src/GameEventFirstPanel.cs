/*
 * Empty panel that adds nothing to BasePanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEventFirstPanel : BasePanel
{
}
