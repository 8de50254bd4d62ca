using UnityEngine;

/// <summary>
/// Data for a friend or another user. Connect is a string, even though its values are described as
/// flags.
/// </summary>
public class CUserInfo
{
	public long DBID;					//[유저DBID]
	public string Name;					//[유저 닉네임]
	public string Connect;				//[유저 접속여부 1:지구, 2:다른 단계서버, 4:현재 단계서버]
	public int Level;					//[유저 레벨]
	public int Class;					//[유저 등급]
	public int Attack;					//[유저 공격력]
	public int Defence;					//[유저 방어력]
	public int Flag;					//[유저 상태] - 결혼 관련
	public int PvpGrade;				//[유저 PVP계급 값]
	public int PetBattleGrade;			//[유저 펫 배틀 랭킹 계급 값]
	public int Value1;					//[정보값1] - 유저와 나와의 멘토,멘티 정보
	public int Value2;					//[정보값2] - 유저와 나와의 길드 정보
	public long LongValue;				//[정보long값1] - 유저와 나와의 결혼 정보
}
