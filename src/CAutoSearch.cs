using UnityEngine;

/// <summary>
/// Fixed-size search buffers. An index past 999 in queue or origin throws IndexOutOfRangeException.
/// </summary>
public class CAutoSearch
{
	// 출발 위치
	public int front;
	// 도착 위치
	public int rear;
	// 인덱스
	public int nIndex;

	// queue
	public int[] queue		= new int[1000];
	// instance 위치
	public int[] origin		= new int[1000];
	// 경로 상태
	public int[] nPathStatus = new int[255];
	// 맵 검색 결과
	public int[] nSearchMap = new int[200];
}
