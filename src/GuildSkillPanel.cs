/*
 * Lists the guild skills from GuildSkillManager and forwards each row's invest click to the
 * manager with that skill's code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lean;

public class GuildSkillPanel : BaseListPanel
{
    public Text TxtDesc;

    private GuildSkillManager cGuildSkillManager;
    private List<CGuildSkillItemInfo> _Items;

    protected override void Awake()
    {
        cGuildSkillManager = GuildSkillManager.Instance;
        base.Awake();
    }

    public override void OnRefresh()
    {        
        // Fetched again on every refresh so the rows reflect the manager's current list.
        _Items = cGuildSkillManager.GetGuildSkillListItems();
        TxtDesc.text = LeanLocalization.GetText("UI_TEXT_404");
        _RefreshList();
    }

    private void _RefreshList()
    {
        _ClearListItems();
        if(_Items == null)
        {
            return;
        }

        for(int i=0; i<_Items.Count; i++)
        {
            var item = _InsertListItem();
            var skillitem = item.GetComponent<GuildSkillListItem>();
            skillitem.RefreshInfo(_Items[i]);
            // Each row captures its own index; the click looks up _Items at click time, so it uses
            // the list loaded by the last refresh.
            var message = new IntMessage(i);
            skillitem.AddListener(() =>
            {
                _OnClickInvest(message);
            });
        }
    }

    private void _OnClickInvest(IntMessage message)
    {
        cGuildSkillManager.InvestGuildSkill(_Items[message.value].nCode);
    }
}
