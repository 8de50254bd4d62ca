/*
 * Reads the cost table under the COST_DEFINE data category into a static map from action type to
 * cost, which GetCost then serves; Initialize must run first.
 */
using System.Collections.Generic;

public class CostHelper {

    public const int PVP_ENTER = 1;
    public const int PETBATTLE_ENTER = 2;
    public const int REVIVAL = 3;
    public const int SUBQUEST_NEW = 4;
    public const int SUBQUEST_CHANGE = 5;
    public const int CREATE_GUILD = 6;
    public const int FRIEND_CHEERUP = 7;
    public const int FRIEND_GREETING = 8;
    public const int CHANGE_MODE = 9;
    public const int CHANGE_FLAG = 10;

    private static Dictionary<int, int> _Costs = new Dictionary<int, int>();
    public static void Initialize() {

        _Costs.Clear();

        var count = DataUtil.GetCount(DataCate.COST_DEFINE, 0);
        for (var i = 0; i < count; ++i) {
            // Column 0 of each row is the action type and column 1 is its cost.
            var actionType = DataUtil.GetInfo(DataCate.COST_DEFINE, 0, i, 0);
            var cost = DataUtil.GetInfo(DataCate.COST_DEFINE, 0, i, 1);
            // Dictionary.Add throws if two rows share an action type.
            _Costs.Add(actionType, cost);
        }
    }

    public static int GetCost(int type) {
        if(!_Costs.ContainsKey(type)) {
            // Unknown types, and any lookup before Initialize, give -1.
            return -1;
        }
        return _Costs[type];
    }
}
