/*
 * Announces high-grade item and pet acquisitions to other players and turns received announcements
 * into localized chat text. The Check overloads decide from the class grade whether a find is
 * worth announcing. For pets they also use a star value. When it is, they pack the source type,
 * source code and the object into a ToastObtainInfo and send it as a chat protocol through
 * ChatNetwork. On the receiving side, ConvertMessage builds a colored object name from a
 * ToastObtainInfo and hands it, with the source type and code, to _ConvertMessage, which picks the
 * template for that source.
 */
using System;
using Lean;

public class BroadObtainManager
{
    /// <summary>
    /// Source kinds stored in ToastObtainInfo.OType and matched against the cases in
    /// _ConvertMessage.
    /// </summary>
    public const int TYPE_NONE = 0;
    public const int TYPE_LOTTERY = 1;
    public const int TYPE_MONSTER = 2;
    public const int TYPE_COMPOSE = 3;
    public const int TYPE_SMELT = 4;
    public const int TYPE_EVOLUTION = 5;
    public const int TYPE_SPECIAL_STORE = 6;
    public const int TYPE_PUREENGINE = 7;
    public const int TYPE_POST = 8;
    public const int TYPE_TRANSCEND = 9;
	public const int TYPE_DUNGEON = 10;
	public const int TYPE_ADVANCE = 11;
	public const int TYPE_PETBATTLE = 12;

    /// <summary>
    /// Minimum class grade for an announcement. Items need at least this grade; pets need it, or
    /// one less together with a star.
    /// </summary>
    private const int LIMIT_GRADE = 4;

    public static void Check(int type, CItem item)
    {
        // Passes 0 as the source code, for sources that carry no code of their own.
        Check(type, 0, item);
    }

    public static void Check(int type, int code, CItem item)
    {
        int limitGrade = item.prClass.GetValue();
        // Items of grade 4 or above are announced; lower grades send nothing.
        if (limitGrade >= LIMIT_GRADE)
        {
            ChatMessageProtocol socket = (ChatMessageProtocol)ProtocolFactory.Create(2002);
            socket.Type = 2;
            ToastObtainInfo info = new ToastObtainInfo();
            info.OType = type;
            info.OCode = code;
            info.ConvertTo(item);
            socket.ObtainInfo = info;
            ChatNetwork.Instance.SendProtocol(socket);
        }   
    }

    public static void Check(int type, CPetInfo pet)
    {
        Check(type, 0, pet);
    }

    public static void Check(int type, int code, CPetInfo pet)
    {
        int limitGrade = pet.prClass.GetValue();
        int star = DataUtil.GetInfo(pet.Code, 1);

        // A grade-3 pet whose star info is 1 is announced, but a grade-3 pet with star info 0 is
        // not. Grade 4 and above always pass.
        if (limitGrade >= LIMIT_GRADE || (limitGrade >= LIMIT_GRADE - 1 && star > 0))
        {
            ChatMessageProtocol socket = (ChatMessageProtocol)ProtocolFactory.Create(2002);
            socket.Type = 2;
            ToastObtainInfo info = new ToastObtainInfo();
            info.OType = type;
            info.OCode = code;
            info.ConvertTo(pet);
            socket.ObtainInfo = info;
            ChatNetwork.Instance.SendProtocol(socket);
        }
    }

    public static string ConvertMessage(string name, ToastObtainInfo info)
    {
        string getName = string.Empty;

        if (info.Type == ToastObtainInfo.TYPE_PET)
            getName = DataUtil.GetText(info.Code, 0, true);
        else
            getName = DataUtil.GetText(info.Code, 0, true);
        
        string oName = string.Empty;

        // Transcend announcements show a localized prefix and the transcend count before the name.
        // Other sources show a star count one above the grade, so grade 4 reads ★5. Both take
        // their color from the grade.
        if (info.OType == TYPE_TRANSCEND)
            oName = string.Format("<color={3}>{0}{1} {2}</color>", LeanLocalization.GetText("UI_TEXT_401"), info.Tran, getName, DefineColor.GetItemColorHex(info.Grade));
        else
            oName = string.Format("<color={2}>★{0} {1}</color>", info.Grade + 1, getName, DefineColor.GetItemColorHex(info.Grade));

        return _ConvertMessage(name, info.OType, info.OCode, oName);
    }

    static string _ConvertMessage(string name, int type, int code, string objectName)
    {
        // 메세지를 변환한다

        switch (type)
        {
            case TYPE_LOTTERY:
                // For lotteries the code is looked up first, and column 0 of its data gives the
                // code whose text names the source in the message.
                int dataType = DataUtil.GetInfo(code, 0);
                return string.Format(LeanLocalization.GetText("TOAST_057"), name, DataUtil.GetText(dataType, 0, true), objectName);

            case TYPE_MONSTER: return string.Format(LeanLocalization.GetText("TOAST_058"), name, DataUtil.GetText(code, 0, true), objectName);
            // TOAST_057 and TOAST_059 take the player name, a source label and the object name;
            // TOAST_060 takes only the name and the object.
            case TYPE_COMPOSE: return string.Format(LeanLocalization.GetText("TOAST_059"), name, LeanLocalization.GetText("UI_TEXT_61"), objectName);
            case TYPE_SMELT: return string.Format(LeanLocalization.GetText("TOAST_059"), name, LeanLocalization.GetText("UI_TEXT_258"), objectName);
            case TYPE_EVOLUTION: return string.Format(LeanLocalization.GetText("TOAST_059"), name, LeanLocalization.GetText("UI_TEXT_941"), objectName);
            case TYPE_SPECIAL_STORE: return string.Format(LeanLocalization.GetText("TOAST_057"), name, LeanLocalization.GetText("UI_TEXT_803"), objectName);
            case TYPE_PUREENGINE: return string.Format(LeanLocalization.GetText("TOAST_057"), name, LeanLocalization.GetText("UI_TEXT_506"), objectName);
            case TYPE_POST: return string.Format(LeanLocalization.GetText("TOAST_059"), name, LeanLocalization.GetText("UI_TEXT_14"), objectName);
            case TYPE_TRANSCEND: return string.Format(LeanLocalization.GetText("TOAST_060"), name, objectName);
			case TYPE_ADVANCE: return string.Format(LeanLocalization.GetText("TOAST_059"), name, LeanLocalization.GetText("UI_TEXT_62"), objectName);
			case TYPE_PETBATTLE: return string.Format(LeanLocalization.GetText("TOAST_059"), name, LeanLocalization.GetText("UI_TEXT_151"), objectName);

        }

        // TYPE_NONE, TYPE_DUNGEON and any unlisted type produce an empty string.
        return string.Empty;
    }
}
