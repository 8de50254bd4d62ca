/*
 * Builds lists from Inventory: pets for the inventory view, material pets for enchant, compose,
 * evolution and transcend, sellable pets, and food. Each material query returns an empty list for
 * a null target or a target that fails its own requirements. Otherwise it returns matching pets
 * other than the target. Three private comparers do the sorting: one ranks combat-slot pets first,
 * one ranks battle-slot pets first, and one ranks food by grade. A slot value of 0 or more in
 * nEquipCombat or nEquipBattle counts as occupied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PetInvenHelper {
    /// <summary>
    /// In GetInvenItems only TYPE_WEAPON picks the combat comparer; every other value, and
    /// filterType, leaves the battle comparer in use.
    /// </summary>
    public const int TYPE_WEAPON = 0;
    public const int TYPE_ARMOR = 1;
    public const int TYPE_ACCE = 2;
    public const int TYPE_COSTUME = 3;
    public const int TYPE_ETC = 4;
    public const int TYPE_NONE = 5;

    public static List<CPetInfo> GetInvenItems(int invenType, int filterType)
    {
        System.Collections.Generic.List<CPetInfo> list = new System.Collections.Generic.List<CPetInfo>();

        Inventory cInventory = Inventory.Instance;
        System.Collections.Generic.List<long> petKeys = cInventory.GetPetKeys();

        // In the tutorial only the pet with the smallest key is kept, so petKeys[0] needs at least
        // one pet. The list returned by GetPetKeys is sorted and cleared in place.
        if (Singleton<TutorialController>.Instance.IsTutorial())
        {
            petKeys.Sort();

            long serialNo = petKeys[0];
            petKeys.Clear();
            petKeys.Add(serialNo);
        }

        for (int i = 0; i < petKeys.Count; ++i)
        {
            CPetInfo item = cInventory.GetPet(petKeys[i]);
            list.Add(item);
        }

        // 정렬
        if (invenType == TYPE_WEAPON)
            list.Sort(COMBAT_INVEN_COMPARE);
        else
            list.Sort(BATTLE_INVEN_COMPARE);

        return list;
    }

    public static List<CPetInfo> GetEnchantMaterialPets(CPetInfo target)
    {
        List<CPetInfo> pets = new System.Collections.Generic.List<CPetInfo>();

        if (target == null)
            return pets;

        // Skips pets in any combat or battle slot and the target itself by nDBID, then sorts the
        // rest with the combat comparer.
        Dictionary<long, CPetInfo>.Enumerator itr = Inventory.Instance.GetPets();
        while (itr.MoveNext())
        {
            CPetInfo data = itr.Current.Value;
            // 장착상태인 펫은 제외
            if (data.nEquipCombat >= 0 || data.nEquipBattle >= 0)
                continue;
            // 자신인 펫은 제외
            if (target.nDBID == data.nDBID)
                continue;

            pets.Add(data);
        }

        pets.Sort(COMBAT_INVEN_COMPARE);

        return pets;
    }

    /// <summary>
    /// 동일펫 등급상승 재료조회
    /// 조건
    /// 펫 등급이 같음
    /// 강화단계 완료
    /// 장착, 제작 상태 아님
    /// 타겟 나머지
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static List<CPetInfo> GetComposeMaterialPets(CPetInfo target)
    {
        List<CPetInfo> pets = new System.Collections.Generic.List<CPetInfo>();

        if (target == null)
            return pets;

        int targetClass = target.prClass.GetValue();
        // The target needs enchant and level of at least 10 and a class below 5, so a class 5
        // target gets an empty list.
        if (target.prEnchant.GetValue() < 10 || targetClass >= 5 || target.prLevel.GetValue() < 10)
            return pets;

        Dictionary<long, CPetInfo>.Enumerator itr = Inventory.Instance.GetPets();
        while (itr.MoveNext())
        {
            CPetInfo c = itr.Current.Value;

            // 강화단계 완료
            if (c.prEnchant.GetValue() < 10)
                continue;

            // 펫 레벨
            if (c.prLevel.GetValue() < 10)
                continue;

            // 등급
            int clazz = c.prClass.GetValue();
            // Candidates need enchant and level of 10 or more, the target's class, no slot and a
            // different nDBID. The result stays in dictionary order and is not sorted.
            if (clazz != targetClass)
                continue;

            // 장착, 제작 상태 아님
            if (c.nEquipCombat >= 0 || c.nEquipBattle >= 0)
                continue;
            // 타겟 아님
            if (target.nDBID == c.nDBID)
                continue;

            pets.Add(c);
        }

        return pets;
    }

    /// <summary>
    /// 동일원소 펫 진화 탭 > 재료펫 조회
    /// 조건
    /// 강화단계 완료
    /// 몬스터 분류 조건 충족
    /// 펫 원소가 target이랑 동일
    /// 펫 등급이 target과 같음
    /// 타겟 나머지
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static List<CPetInfo> GetEvolutionMaterialPets(CPetInfo target)
    {
        List<CPetInfo> pets = new System.Collections.Generic.List<CPetInfo>();

        if (target == null)
            return pets;

        int targetClass = target.prClass.GetValue();
        // Column 3 of the target's code sets the class limit, with 0 treated as 5. A target at or
        // above that limit, or below enchant or level 10, gets an empty list.
        int max = DataUtil.GetInfo(target.Code, 3);
        if (max == 0)
            max = 5;

        if (target.prEnchant.GetValue() < 10 || targetClass >= max || target.prLevel.GetValue() < 10)
            return pets;

        Dictionary<long, CPetInfo>.Enumerator itr = Inventory.Instance.GetPets();
        while (itr.MoveNext())
        {
            CPetInfo c = itr.Current.Value;

            // 등급이 같은지
            if (c.prClass.GetValue() != targetClass)
                continue;

            // 몬스터 분류
            int monClass = DataUtil.GetInfo(c.Code, 1);
            // Candidates only need the target's class, column 1 equal to 3 and the same element;
            // enchant, level and slots are not checked here.
            if (monClass != 3)  // 사용 불가능 몬스터 종류
                continue;

            if (target.nElement != c.nElement)
                continue;

            // 타겟 아님
            if (target.nDBID == c.nDBID)
                continue;

            pets.Add(c);
        }

        return pets;
    }

    /// <summary>
    /// 동일펫 초월 조회
    /// 조건
    /// 펫 코드가 같음
    /// 강화단계 완료
    /// 장착, 제작 상태 아님
    /// 타겟 나머지
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static List<CPetInfo> GetTranscendMaterialPets(CPetInfo target)
    {
        List<CPetInfo> pets = new System.Collections.Generic.List<CPetInfo>();

        if (target == null)
            return pets;

        int targetClass = target.prClass.GetValue();
        // Beyond the compose requirements, the target's transcend must also be below 5.
        if (target.prEnchant.GetValue() < 10 || targetClass >= 5 || target.prLevel.GetValue() < 10 || target.prTranscend.GetValue() >= 5)
            return pets;

        Dictionary<long, CPetInfo>.Enumerator itr = Inventory.Instance.GetPets();
        while (itr.MoveNext())
        {
            CPetInfo c = itr.Current.Value;

            // 강화단계 완료
            if (c.prEnchant.GetValue() < 10)
                continue;

            // 펫 코드
            if (c.Code != target.Code)
                continue;

            // 등급
            int clazz = c.prClass.GetValue();
            // Candidates must share the target's code and class and have enchant of 10 or more;
            // unlike compose, their level is not checked.
            if (clazz != targetClass)
                continue;

            // 장착, 제작 상태 아님
            if (c.nEquipCombat >= 0 || c.nEquipBattle >= 0)
                continue;
            // 타겟 아님
            if (target.nDBID == c.nDBID)
                continue;

            pets.Add(c);
        }

        return pets;
    }

    public static List<CPetInfo> GetSellPets()
    {
        List<CPetInfo> pets = new List<CPetInfo>();

        Dictionary<long, CPetInfo>.Enumerator itr = Inventory.Instance.GetPets();
        while (itr.MoveNext())
        {
            CPetInfo data = itr.Current.Value;
            // 장착상태인 펫은 제외
            if (data.nEquipCombat >= 0 || data.nEquipBattle >= 0)
                continue;

            pets.Add(data);
        }

        pets.Sort(COMBAT_INVEN_COMPARE);

        return pets;
    }

    public static List<CItem> GetFoods()
    {
        List<CItem> items = new List<CItem>();

        Dictionary<int, CItem>.Enumerator itr = Inventory.Instance.GetFoods();
        while (itr.MoveNext())
        {
            items.Add(itr.Current.Value);
        }

        items.Sort(FOOD_INVEN_COMPARE);

        return items;
    }


    // 전투 중 사용하는 펫 인벤 정렬
    private static readonly CombatInvenPetCompare COMBAT_INVEN_COMPARE = new CombatInvenPetCompare();
    /// <summary>
    /// Puts pets with a combat slot first, then new pets, then pets in a battle slot, then higher
    /// class, enchant and transcend. It returns 0 only when all of these tie, and List.Sort keeps
    /// no set order for ties.
    /// </summary>
    private class CombatInvenPetCompare : IComparer<CPetInfo>
    {
        public CombatInvenPetCompare() { }

        public int Compare(CPetInfo pet0, CPetInfo pet1)
        {
            int value = 0;
            // 전투 타입 검색
            if (pet0.nEquipCombat != pet1.nEquipCombat)
            {
                // If pet1 has no slot, pet0 goes first. If both are slotted, the lower number
                // comes first, so 0 comes before 2. Otherwise pet1 goes first.
                if (pet1.nEquipCombat < 0)
                    value = -1;

                else if ((pet0.nEquipCombat >= 0) && (pet1.nEquipCombat >= 0))
                    value = (pet0.nEquipCombat > pet1.nEquipCombat) ? 1 : -1;
                else
                    value = 1;
            }
            // 뉴 펫 판정
            else if (pet0.bNew != pet1.bNew)
            {
                // Returns 1 when only pet1 is new, so new pets lead.
                value = (pet0.bNew == false && pet1.bNew == true) ? 1 : -1;
            }
            // 제작 상태 검색
            else if (pet0.nEquipBattle != pet1.nEquipBattle)
            {
                value = (pet1.nEquipBattle < 0) ? -1 : 1;
            }
            // 등급 검색
            else if (pet0.prClass.GetValue() != pet1.prClass.GetValue())
            {
                // Higher values sort earlier, so class 4 comes before class 3.
                value = (pet0.prClass.GetValue() < pet1.prClass.GetValue()) ? 1 : -1;
            }
            // 강화단계 검색
            else if (pet0.prEnchant.GetValue() != pet1.prEnchant.GetValue())
            {
                value = (pet0.prEnchant.GetValue() < pet1.prEnchant.GetValue()) ? 1 : -1;
            }
            //	초월 단계
            else if (pet0.prTranscend.GetValue() != pet1.prTranscend.GetValue())
            {
                value = (pet0.prTranscend.GetValue() < pet1.prTranscend.GetValue()) ? 1 : -1;
            }

            return value;
        }
    }

    // 제작 시 사용하는 펫 인벤 정렬
    private static readonly BattleInvenPetCompare BATTLE_INVEN_COMPARE = new BattleInvenPetCompare();
    /// <summary>
    /// Uses the same ranking as the combat comparer, with nEquipBattle and nEquipCombat swapped.
    /// </summary>
    private class BattleInvenPetCompare : IComparer<CPetInfo>
    {
        public BattleInvenPetCompare() { }

        public int Compare(CPetInfo pet0, CPetInfo pet1)
        {
            int value = 0;
            // 제작 상태 검색
            if (pet0.nEquipBattle != pet1.nEquipBattle)
            {
                if (pet1.nEquipBattle < 0)
                    value = -1;
                else if ((pet0.nEquipBattle >= 0) && (pet1.nEquipBattle >= 0))
                    value = (pet0.nEquipBattle > pet1.nEquipBattle) ? 1 : -1;
                else
                    value = 1;
            }
            // 뉴 펫 판정
            else if (pet0.bNew != pet1.bNew)
            {
                value = (pet0.bNew == false && pet1.bNew == true) ? 1 : -1;
            }
            // 전투 타입 검색
            else if (pet0.nEquipCombat != pet1.nEquipCombat)
            {
                value = (pet1.nEquipCombat < 0) ? -1 : 1;
            }
            // 등급 검색
            else if (pet0.prClass.GetValue() != pet1.prClass.GetValue())
            {
                value = (pet0.prClass.GetValue() < pet1.prClass.GetValue()) ? 1 : -1;
            }
            // 강화단계 검색
            else if (pet0.prEnchant.GetValue() != pet1.prEnchant.GetValue())
            {
                value = (pet0.prEnchant.GetValue() < pet1.prEnchant.GetValue()) ? 1 : -1;
            }
            //	초월 단계
            else if (pet0.prTranscend.GetValue() != pet1.prTranscend.GetValue())
            {
                value = (pet0.prTranscend.GetValue() < pet1.prTranscend.GetValue()) ? 1 : -1;
            }

            return value;
        }
    }

    private static readonly PetFoodCompare FOOD_INVEN_COMPARE = new PetFoodCompare();
    /// <summary>
    /// Sorts food by the grade in column 0 of its code, highest first, and breaks ties by
    /// Util.GetNo of the code, highest first.
    /// </summary>
    private class PetFoodCompare : IComparer<CItem>
    {
        public PetFoodCompare() { }

        public int Compare(CItem food0, CItem food1)
        {
            int grade0 = DataUtil.GetInfo(food0.nCode, 0);
            int grade1 = DataUtil.GetInfo(food1.nCode, 0);

            if (grade0 != grade1)
                return (grade0 < grade1) ? 1 : -1;

            return (Util.GetNo(food0.nCode) < Util.GetNo(food1.nCode)) ? 1 : -1;
        }
    }
}
