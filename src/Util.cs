/*
 * Static helpers used across the game: integer math, little-endian byte packing, a linear
 * congruential random generator, packing item codes into category, type and number, 2D angle,
 * distance and hit-area tests on CPoint and CRect, rectangle and point setters, resets for
 * animation, action and frame records, and time, number and item-text formatting through Lean
 * localization and DataUtil tables. Most members are static, but the lazily created singleton
 * holds the prefab cache and the Hero, Monster and BattleChar references, which Initialize must
 * set before the GetObject* methods run. Several helpers write to shared static scratch objects
 * (rtSrc, ptEffect, pTargetRange and the rotating byte buffers) or return them, so a reference a
 * caller keeps is overwritten by the next call.
 */
using UnityEngine;
using System.Collections.Generic;

public class Util
{
	/// <summary>
	/// Special-action codes, with 0 meaning none; ActionValue_Init clears nSpecialAction to 0.
	/// </summary>
	public const int SPECIALACTION_NONE		= 0;
	public const int SPECIALACTION_STUN		= 1;
	public const int SPECIALACTION_HOLD		= 2;
	public const int SPECIALACTION_FREEZE	= 3;
	public const int SPECIALACTION_POCKET	= 4;
	public const int SPECIALACTION_REVERSE	= 5;

	/// <summary>
	/// Offset in seconds that GetServerTime adds to the local clock; SetAddServertime sets it.
	/// </summary>
	static private double _AddServerTime;
	#region Singleton

	/// <summary>
	/// Created on the first read of Instance.
	/// </summary>
	static private Util _instance = null;
	
	/// <summary>
	/// Fills the static scratch pools with five 2-byte, five 4-byte and five 8-byte buffers. These
	/// pools stay empty until one Util has been constructed, for example through Instance, so the
	/// short, int and long ArrayCopy overloads need that to happen first.
	/// </summary>
	public Util()
	{
		for (int i = 0; i < shortByte.Length; i++)
			shortByte [i] = new byte[2];
		for (int i = 0; i < intByte.Length; i++)
			intByte [i] = new byte[4];
		for (int i = 0; i < longByte.Length; i++)
			longByte [i] = new byte[8];
	}
	
	/// <summary>
	/// Returns the same instance every time once it exists.
	/// </summary>
	static public Util Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new Util();
			}
			return _instance;
		}
	}
	
	#endregion Singleton

	// 자주 사용하는 클래스 인스턴스
	public void Initialize()
	{
		// Must run before GetObjectSprite, GetObjectEffect, GetObjectFrameInfo or GetObjectAttack;
		// until then these fields are null.
		cHero			= Hero.Instance;
		cBattleChar		= BattleChar.Instance;
		cMonster		= Monster.Instance;
	}

	private Hero		cHero;
	private BattleChar	cBattleChar;
	private Monster		cMonster;
	
	// 게임 로비 문구 - 학과 추가
	private static readonly string[] LABELS_GRADES = new string[] 
	{
		"DT_GRADE_5",	// 1
		"DT_GRADE_4",	// 2
		"DT_GRADE_3",	// 3
		"DT_GRADE_2",	// 4
		"DT_GRADE_1",	// 5
		"DT_GRADE_0"	// 0
	};
	
	// 배렬에 곱하기(Shift)
	public static int GetMultiply(int index)
	{
		// Computes 10 to the power index by repeated multiplication: index 3 gives 1000, and any
		// index of 0 or less gives 1.
		int n = 1;
		for(int i = 0 ; i < index ; i++)
			n *= 10;
		return n;
	}
	
	// 배열에 곱하기(Shift)
	public static int GetMultiplyValue(int value, int index)
	{
		// Extracts one decimal digit: value 4725 with index 2 gives n 100, 4725 / 100 = 47, and 47
		// % 10 = 7.
		int n = Util.GetMultiply(index);
		return ((value / n) %10);
	}

	// 최대값을 알아오기 위한 함수.
	public static int MAX(int n1, int n2)
	{
		return (n1 > n2) ? n1 : n2;
	}

	// 최소값을 알아오기 위한 함수.
	public static int MIN(int n1, int n2)
	{
		return (n1 > n2) ? n2 : n1;
	}

	// 최대값을 알아오기 위한 함수.
	public static float MAX(float n1, float n2)
	{
		return (n1 > n2) ? n1 : n2;
	}

	// 최소값을 알아오기 위한 함수.
	public static float MIN(float n1, float n2)
	{
		return (n1 > n2) ? n2 : n1;
	}

	// 절대값을 알아온다.
	public static int ABS(int n)
	{
		// Two's-complement negation: for n = -5, ~n is 4, and adding 1 gives 5.
		return (n < 0) ? (~n+1) : n;		
	}
	
	// 절대값을 알아온다.
	public static float ABS(float f)
	{
		return (f < 0f) ? -f : f;		
	}

	// 반올림/소수점
	public static int ROUND_OFF(double n)
	{
		// Rounds halves away from zero by adding or subtracting 0.5 and then truncating: 2.5
		// becomes 3, -2.5 becomes -3, and -2.4 becomes -2.9, which truncates to -2.
		return (n < 0) ? (int)(n-0.5) : (int)(n+0.5);		
	}

	// 리소스에서 파일 읽기
	public static byte[] GetFromResource(string fileName)
	{
		// Returns null when no TextAsset exists at that Resources path. Otherwise it returns the
		// asset's raw bytes.
		TextAsset textAsset = Resources.Load<TextAsset>(fileName);
		if(textAsset == null)
			return null;

		return textAsset.bytes;

	}

	// 레벨업에 필요한 경험치를 알아온다.
	public static int GetLevelUpExp(int nLevel)
	{
		// 현재 레벨이 경험치 테이블보다 높으면 경험치는 없다.
		// 테이블 참조를 안전하게 하기 위함.
		if(nLevel >= 100)		return 0;
		// Levels 100 and up return 0 before the table is read, so nLevel never indexes past that
		// limit.
		return DataUtil.GetInfo(27, 0, nLevel);
	}
	
	// VIP LEVEL 업에 필요한 value
	public static int GetVipLevelUpValue(int level)
	{
		// The row count of table 32 is the cap. A level at or beyond it returns the sentinel -1
		// instead of reading the table.
		int maxLevel = DataUtil.GetCount(32);
		if(level >= maxLevel)
			return -1;
		
		return DataUtil.GetInfo(32, 0, level, 1);
	}
	
	// 무기 클래스별 기초 무기 알아오기
	public static int GetBasicWeapon(int nClassNo)
	{
		// Classes come in groups of three. Class 5 gives nClassFirst (4 % 3) = 1 and nCycle 4 / 3
		// = 1, so the result is nBasicWeapon[1] + 25 = 27. nClassNo must be at least 1, because
		// class 0 gives a C# remainder of -1.
		int nClassFirst			= (nClassNo-1) % 3;
		int nCycle				= (nClassNo-1) / 3;
		return (nBasicWeapon[nClassFirst] + (nCycle * 25));
		
	}

	// 캐릭터 클래스별 무기 종류 개수
	private static readonly int[]	nBasicWeapon			= { 0, 2, 6 };

	// ArrayCopy - 원본 배열에서 복사할 데이터의 인덱스 값(SOff)을 지정할 수 있다.
	public static void ArrayCopy(byte[] src, int nOff, byte[] dst, int nLen)
	{
		// Copies at most the bytes left in src after nOff, always to the start of dst. With a
		// 10-byte src, nOff 8 and nLen 4, only 2 bytes are copied.
		int nCpy = MIN(src.Length - nOff, nLen);
		System.Array.Copy(src, nOff, dst, 0, nCpy);
	}

	// ArrayCopy - (nSOff[0]) 원본 배열에서 복사할 데이터의 인덱스 값(SOff)을 지정하는데, 레퍼런스에 추가한다.
	public static void ArrayCopy(byte[] src, int[] nOff, byte[] dst, int nLen)
	{
		// The one-element array acts as a by-reference read cursor. It advances by the count
		// actually copied, so repeated calls read src in sequence.
		int nCpy = MIN(src.Length - nOff[0], nLen);
		System.Array.Copy(src, nOff[0], dst, 0, nCpy);
		nOff[0] += nCpy;
	}

	// ArrayCopy - (nSOff[0]) 원본 배열에서 복사할 데이터의 인덱스 값(SOff)을 지정하고, (nDOff[0]) 복사된 데이터가 저장되는 값(DOff)을 지정하는데, 레퍼런스에 추가한다.
	public static void ArrayCopy(byte[] src, int[] nOff, byte[] dst, int[] dstOff, int nLen)
	{
		// Both cursors advance by the same clamped count, so a source and a destination can be
		// walked in step.
		int nCpy = MIN(src.Length - nOff[0], nLen);
		System.Array.Copy(src, nOff[0], dst, dstOff[0], nCpy);
		nOff[0] += nCpy;
		dstOff[0] += nCpy;
	}

	// ArrayCopy - 원본 배열에서 복사할 데이터의 인덱스 값(SOff)을 지정할 수 있다.
	public static void ArrayCopy(int[] src, int nOff, int[] dst, int nLen)
	{
		// Unlike the byte overloads, this does not clamp nLen, so Array.Copy throws when the range
		// runs past either array.
		System.Array.Copy(src, nOff, dst, 0, nLen);
	}

	// ArrayCopy - 원본 배열에서 복사할 데이터의 인덱스 값(SOff)을 지정하고, 복사된 데이터가 저장되는 값(DOff)을 지정할 수 있다.
	public static void ArrayCopy(int[] src, int nOff, int[] dst, int dstOff, int nLen)
	{
		System.Array.Copy(src, nOff, dst, dstOff, nLen);
	}

	// ArrayCopy
	public static void ArrayCopy(short[] src, short[] dst, int nLen)
	{
		System.Array.Copy(src, 0, dst, 0, nLen);
	}

	// ArrayCopy
	public static void ArrayCopy(int[] src, int[] dst, int nLen)
	{
		System.Array.Copy(src, 0, dst, 0, nLen);
	}
	
	// ArrayCopy
	public static void ArrayCopy(long[] src, long[] dst, int nLen)
	{
		System.Array.Copy(src, 0, dst, 0, nLen);
	}

	// ArrayCopy - 복사할 길이만 입력하는 경우 문자열을 복사할 수 있다.
	public static void ArrayCopy(string src, byte[] dst, int nLen)
	{
		// Encodes through ByteUtil and copies no more than nLen bytes.
		byte[] srcByte		= ByteUtil.UTFToByteArray(src);
		
		// 문자열의 길이와 새로 생성한 배열과의 길이를 비교해서 둘 중 작은 값을 변수에 저장한다.
		int nCpy			= MIN(srcByte.Length, nLen);
		// Zeroes all of dst, not only nLen bytes, so a shorter string leaves zero padding after
		// its bytes.
		Memset(dst, 0);
		System.Array.Copy(srcByte, 0, dst, 0, nCpy);		
	}

	// CTouchRect ArrayCopy
	public static void ArrayCopy(CTouchRect[] src, int nSrc, CTouchRect[] dst, int nDst, int nLen)
	{
		// Copies field by field into the existing dst entries, so each dst[nDst+i] must already
		// exist.
		for(int i = 0 ; i < nLen ; i++)
		{
			dst[nDst+i].nMode						= src[nSrc+i].nMode;
			dst[nDst+i].rt.left						= src[nSrc+i].rt.left;
			dst[nDst+i].rt.right					= src[nSrc+i].rt.right;
			dst[nDst+i].rt.top						= src[nSrc+i].rt.top;
			dst[nDst+i].rt.bottom					= src[nSrc+i].rt.bottom;
		}
	}

	// CTouchRect ArrayCopy
	public static void ArrayCopy(CTouchRect[] src, int nSrc, CTouchRect[] dst, int nDst, CPoint ptPos)
	{
		// Copies one touch rectangle moved by ptPos, turning a sprite-relative area into a
		// positioned one.
		dst[nDst].nMode							= src[nSrc].nMode;
		dst[nDst].rt.left						= src[nSrc].rt.left + ptPos.x;
		dst[nDst].rt.right						= src[nSrc].rt.right + ptPos.x;
		dst[nDst].rt.top						= src[nSrc].rt.top + ptPos.y;
		dst[nDst].rt.bottom						= src[nSrc].rt.bottom + ptPos.y;
	}

	// ArrayCopy(배열에 배열 추가)
	public static void ArrayCopy(byte[] src, byte[] dst, int[] nDst)
	{
		// Appends all of src at the write cursor and moves the cursor past it.
		System.Array.Copy(src, 0, dst, nDst[0], src.Length);
		nDst[0] += src.Length;
	}

	// ArrayCopy(배열에 한 개씩 추가)
	public static void ArrayCopy(byte src, byte[] dst, int[] nDst)
	{
		// Writes one byte at the cursor, then post-increments the cursor.
		dst[nDst[0]++]		= src;
	}

	// short -> byte로 형변환 후 ArrayCopy(배열에 한 개씩 추가)
	public static byte[][] shortByte						= new byte[5][];
	/// <summary>
	/// One counter is shared by the short, int and long pools. Because it is incremented before use
	/// and wraps at 5, the order of returned indices is 1, 2, 3, 4, 0, 1, and so on, and a returned
	/// buffer is handed out again five calls later.
	/// </summary>
	static int nSkip										= 0;
	static public byte[] GetByteArray(byte[][] array)
	{
		if( (++nSkip) >= 5 )
			nSkip											= 0;
		return array[nSkip];
	}
	public static void ArrayCopy(short src, byte[] dst, int[] nDst)
	{
		// Serializes through a pooled buffer and appends 2 bytes, low byte first, then advances
		// the cursor by 2.
		byte[] temp											= GetByteArray(shortByte);
		short_byte(src, temp);
		System.Array.Copy(temp, 0, dst, nDst[0], 2);
		nDst[0]												+= 2;
	}

	// int -> byte로 형변환 후 ArrayCopy(배열에 한 개씩 추가)
	public static byte[][] intByte							= new byte[5][];
	public static void ArrayCopy(int src, byte[] dst, int[] nDst)
	{
		// Same pattern as the short overload, with 4 little-endian bytes.
		byte[] temp											= GetByteArray(intByte);
		int_byte(src, temp);
		System.Array.Copy(temp, 0, dst, nDst[0], 4);
		nDst[0]												+= 4;
	}

	// long -> byte로 형변환 후 ArrayCopy(배열에 한 개씩 추가)
	public static byte[][] longByte							= new byte[5][];
	public static void ArrayCopy(long src, byte[] dst, int[] nDst)
	{
		// Same pattern with 8 little-endian bytes.
		byte[] temp											= GetByteArray(longByte);
		long_byte(src, temp);
		System.Array.Copy(temp, 0, dst, nDst[0], 8);
		nDst[0]												+= 8;
	}


	// Memset
	public static void Memset(System.Array data)
	{
		// Works on an array of any element type, setting every element to its default value. A
		// null array is ignored.
		if(data == null)
			return;	
		System.Array.Clear(data, 0, data.Length);
	}

	// Memset [false, true]
	public static void Memset(bool[] array, bool btrue)
	{
		int length = array.Length;
		for(int i = 0 ; i < length ; i++)
			array[i] = btrue;
	}
	
	// Memset [byte]
	public static void Memset(byte[] array, int value)
	{
		// Each element takes the value cast to byte, so 300 is stored as 44.
		int length = array.Length;
		for(int i = 0 ; i < length ; i++)
			array[i] = (byte)value;
	}
	
	// Memset [short]
	public static void Memset(short[] array, int value)
	{
		int length = array.Length;
		for(int i = 0 ; i < length ; i++)
			array[i] = (short)value;
	}
	
	// Memset [int]
	public static void Memset(int[] array, int value)
	{
		int length = array.Length;
		for(int i = 0 ; i < length ; i++)
			array[i] = value;
	}

	// Memset [long]
	public static void Memset(long[] array, long value)
	{
		int length = array.Length;
		for(int i = 0 ; i < length ; i++)
			array[i] = value;
	}
	
	// Memset [float]
	public static void Memset(float[] array, float value)
	{
		int length = array.Length;
		for(int i = 0 ; i < length ; i++)
			array[i] = value;
	}

	// Memset [string]
	public static void Memset(string[] array, string value)
	{
		int length = array.Length;
		for(int i = 0 ; i < length ; i++)
			array[i] = value;
	}

	// Memset [Protect]
	public static void Memset(Protect[] array)
	{
		// Calls SetValue(0) on each element in reverse order, so every element must be non-null.
		for(int i = array.Length - 1 ; i >= 0 ; i--)
			array[i].SetValue(0);
	}

	// 2바이트/o를 shortByte[2]로 형변환
	public static void short_byte(short data, byte[] shortByte)
	{
		// Little-endian: 0x1234 becomes [0x34, 0x12].
		shortByte[1]											= (byte)((data >> 8) & 0xff);
		shortByte[0]											= (byte)((data) & 0xff);
	}
	
	// 4바이트/x를 intByte[4]로 형변환
	public static void int_byte(int data, byte[] intByte)
	{
		// 0x01020304 becomes [0x04, 0x03, 0x02, 0x01]. Masking each byte keeps negative values
		// correct despite the arithmetic shift.
		intByte[3]				= (byte)((data >> 24) & 0xff);
		intByte[2]				= (byte)((data >> 16) & 0xff);
		intByte[1]				= (byte)((data >> 8) & 0xff);
		intByte[0]				= (byte)((data) & 0xff);
	}
	
	// 8바이트/x를 longByte[8]로 형변환
	public static void long_byte(long data, byte[] longByte)
	{
		// The same little-endian layout extended to 8 bytes.
		longByte[7]				= (byte)((data >> 56) & 0xff);
		longByte[6]				= (byte)((data >> 48) & 0xff);
		longByte[5]				= (byte)((data >> 40) & 0xff);
		longByte[4]				= (byte)((data >> 32) & 0xff);
		longByte[3]				= (byte)((data >> 24) & 0xff);
		longByte[2]				= (byte)((data >> 16) & 0xff);
		longByte[1]				= (byte)((data >> 8) & 0xff);
		longByte[0]				= (byte)((data) & 0xff);
	}

	// 랜덤값
	private static long nRandSeed = System.DateTime.Now.ToBinary();
	/// <summary>
	/// Advances a linear congruential generator whose seed starts from the clock. Each new seed is
	/// cast to int, so after the first call it stays within int range. The top bits come from the
	/// seed shifted right 16 after negating a negative seed, and the result is reduced modulo the
	/// span plus 1, making both ends inclusive. Rand(-32, 32) has nMax 64 and yields -32 to 32.
	/// When max &lt; min, it always returns min.
	/// </summary>
	public static int Rand(int min, int max)
	{
		int nMax			= max - min;
		if(nMax < 0)		nMax = 0;
		
		nRandSeed			= (int)(1103515245*nRandSeed + 12345);
		if(nRandSeed < 0)	return (int)(min + ((-nRandSeed >> 16) % (nMax + 1)));
		return (int)(min + ((nRandSeed >> 16) % (nMax + 1)));
	}

	// 코드생성
	public static int GetCode(int cate, int type, int no = 0)
	{
		// Packs a code as category × 10000 + type × 1000 + no, so GetCode(6, 1, 164) is 61164. It
		// only decodes back when type is 0 to 9 and no is 0 to 999.
		return (cate * 10000 + type * 1000 + no);
	}
	
	// 코드에서 분류값을 읽어옴
	public static int GetCategory(int code)
	{
		// 61164 / 10000 = 6.
		return (code / 10000);
	}
	
	// 코드에서 종류값을 읽어옴
	public static int GetType(int code)
	{
		// 61164 % 10000 = 1164, and 1164 / 1000 = 1.
		return (code % 10000) / 1000;
	}
	
	// 코드에서 번호값을 읽어옴
	public static int GetNo(int code)
	{
		// 61164 % 1000 = 164.
		return (code % 1000);
	}

	// 360도를 range에 1/2 값으로 반경 내에서 서로마다의각도를 계산
	public static double Get_MathCos(int nAngle)
	{
		// Converts whole degrees to radians before calling Math.Cos.
		return (System.Math.Cos(nAngle*System.Math.PI/180.0));
	}
	
	public static double Get_MathSin(int nAngle)
	{
		return (System.Math.Sin(nAngle*System.Math.PI/180.0));
	}

	// 두 점과 출발점에 따른 각도
	public static int Get_CalcuAngle(CPoint ptStart, CPoint ptTarget, int nCurAngle)
	{
		// Returns whole degrees measured clockwise with y growing downward: 0 is up (smaller y),
		// 90 right, 180 down and 270 left. From (0,0) to (10,10), atan gives 45, and the
		// right-and-down branch makes it 135. A null target, or a target on the start point,
		// returns nCurAngle unchanged.
		if(ptTarget == null)
			return nCurAngle;
		int nWidth						= ABS(ptTarget.x - ptStart.x);
		int nHeight						= ABS(ptTarget.y - ptStart.y);
		if(nWidth == 0 && nHeight == 0)						return nCurAngle;
		int nAngle;
		if(nWidth == 0)										nAngle = 90;
		else if(nHeight == 0)								nAngle = 0;
		else
		{
			double fValue					= System.Math.Atan((double)nHeight/(double)nWidth);
			nAngle							= (int)(fValue * 180.0/System.Math.PI);
		}
		// Maps the first-quadrant angle onto the full circle from the signs of dx and dy. Ties (dx
		// or dy of 0) fall into the >= branches.
		if(ptTarget.x >= ptStart.x)
		{
			if(ptTarget.y >= ptStart.y)		nAngle	= 90 + nAngle;	// 좌하단으로 갈 때
			else							nAngle	= 90 - nAngle;	// 좌상단으로 갈 때
		}
		else
		{
			if(ptTarget.y >= ptStart.y)		nAngle	= 270 - nAngle;	// 우하단으로 갈 때
			else							nAngle	= 270 + nAngle;	// 우상단으로 갈 때			
		}
		return nAngle;
	}
	
	// 두 점과 출발점에 따른 각도
	public static int Get_CalcuAngle(Vector2 start, Vector2 target, int nCurAngle)
	{
		// The deltas are truncated to int before the zero tests, so an offset under one unit
		// counts as 0.
		int nWidth						= ABS((int)(target.x - start.x));
		int nHeight						= ABS((int)(target.y - start.y));
		if(nWidth == 0 && nHeight == 0)						return nCurAngle;
		int nAngle;
		if(nWidth == 0)										nAngle = 90;
		else if(nHeight == 0)								nAngle = 0;
		else
		{
			double fValue					= System.Math.Atan((double)nHeight/(double)nWidth);
			nAngle							= (int)(fValue * 180.0/System.Math.PI);
		}
		// The quadrants are mirrored compared with the CPoint overload. A target directly right
		// gives 270 and directly left gives 90. Equal x with larger y gives 180, and equal x with
		// smaller y gives 360 rather than 0.
		if(target.x >= start.x)
		{
			if(target.y >= start.y)			nAngle	= 270 - nAngle;	// 좌하단으로 갈 때
			else							nAngle	= 270 + nAngle;	// 좌상단으로 갈 때
		}
		else
		{
			if(target.y >= start.y)			nAngle	= 90 + nAngle;	// 우하단으로 갈 때
			else							nAngle	= 90 - nAngle;	// 우상단으로 갈 때			
		}
		return nAngle;
	}

	// 두 점 사이의 거리
	public static double Get_CalcuDistance(CPoint ptStart, CPoint ptTarget)
	{
		// Plain Euclidean distance on integer coordinates.
		return System.Math.Sqrt( (ptStart.x - ptTarget.x)*(ptStart.x - ptTarget.x) + (ptStart.y - ptTarget.y)*(ptStart.y - ptTarget.y) );
	}
	
	// 원 범위 내 그려지고 그 안에 대상이 들어가면 TRUE 반환
	// nFront = 원 기준의 세로 폭, nSide = 원 기준의 가로 폭
	public static bool Get_CalcuCollision(CPoint ptStart, int nRangeAngle, int nFront, int nSide, int nAngle, CPoint ptTarget)
	{
		// 타겟대상과의 차이 값을 각도로 바꾼다.
		int nCalAngle			= Get_CalcuAngle(ptStart, ptTarget, nAngle);
		
		// 각도의 차이 값을 구한다.
		int nOppAngle, nAngleGap;
		// nOppAngle is the direct difference and nAngleGap the wrap-around complement. The target
		// passes if either one is within nRangeAngle. For facing 10 and target 350, the direct
		// difference is 340 and the complement is 20, so a range of 30 accepts it.
		if(nCalAngle > nAngle)
		{
			nOppAngle			= nCalAngle - nAngle;				// 반대
			nAngleGap			= 360 + nAngle - nCalAngle;
		}
		else
		{
			nOppAngle			= nAngle - nCalAngle;				// 반대
			nAngleGap			= 360 + nCalAngle - nAngle;
		}
		
		if(nOppAngle > nRangeAngle && nAngleGap > nRangeAngle)
			return false;
		
		// 실제 타겟보다 적을 수 있는 원 범위의 거리를 얻는다.
		int nDistance			= (int)Get_CalcuDistance(ptStart, ptTarget);
		
		// 각도별 Width, Height 값을 얻는다.
		double fWidthAngle		= Get_MathSin(nCalAngle - nAngle);
		// Using the same convention as Get_CalcuAngle, sin of the offset gives the sideways part
		// and minus cos gives the forward part. With an offset of 0, the whole distance is
		// forward.
		double fHeightAngle		= -Get_MathCos(nCalAngle - nAngle);
		
		// 가로, 세로값 계산.
		int nCalcuWidth			= ABS((int)(nDistance*fWidthAngle));
		int nCalcuHeight		= ABS((int)(nDistance*fHeightAngle));
		
		// 현재 가로/세로 길이값보다 크면 False 반환
		if(nCalcuHeight > nFront || nCalcuWidth > nSide)		return false;
		return true;
	}

	// 충돌 체크
	public static bool Check_PtInRect(CPoint pt, CRect rt)
	{
		// Edges are inclusive, so a point on the border counts as inside.
		if(rt.left > pt.x || rt.right < pt.x || rt.top > pt.y || rt.bottom < pt.y)
			return false;
		return true;
	}

	// 충돌 체크
	public static bool Check_RectInRect(CRect rt1, CRect rt2)
	{
		// Rectangles that only touch along an edge still count as overlapping.
		if(rt1.left > rt2.right || rt1.right < rt2.left || rt1.top > rt2.bottom || rt1.bottom < rt2.top)
			return false;
		return true;
	}

	// 이미지 영역 셋팅
	public static void SetImgRectF(CRect tex, int x, int y, int w, int h, int nW, int nH)
	{
		// Converts a pixel sub-rectangle into 0..1 texture coordinates. With x 64, w 32 and nW
		// 256, left is 0.25 and right is 0.375.
		tex.left				= (x)* 1f / nW;
		tex.right				= (x + w)* 1f / nW;
		tex.top					= (y)* 1f / nH;
		tex.bottom				= (y + h)* 1f / nH;
	}

	// 이미지 영역 셋팅
	public static void SetImgRectF(CRect dst, CRect src, int nW, int nH)
	{
		dst.left				= src.left* 1f / nW;
		dst.right				= src.right* 1f / nW;
		dst.top					= src.top* 1f / nH;
		dst.bottom				= src.bottom* 1f / nH;
	}

	/// <summary>
	/// Same layout as the pixel overload, but without normalizing by texture size.
	/// </summary>
	public static void SetImgRectF(CRect tex, int x, int y, int w, int h)
	{
		tex.left	= x;
		tex.right	= x + w;
		tex.top		= y;
		tex.bottom	= y + h;
	}

	// 이미지 영역 셋팅
	public static void SetRectF(CRect tex, float left, float right, float top, float bottom)
	{
		tex.left				= left;
		tex.right				= right;
		tex.top					= top;
		tex.bottom				= bottom;
	}

	// 이미지 영역 셋팅
	public static void SetRectF(CRect dst, CRect src)
	{
		dst.left				= src.left;
		dst.right				= src.right;
		dst.top					= src.top;
		dst.bottom				= src.bottom;
	}

	/// <summary>
	/// Shared scratch rectangle for the zoomed SetRect overloads and SetRectZoom. They build the
	/// result here and then copy it into dst.
	/// </summary>
	private static CRect rtSrc	= new CRect();
	public static void SetRect(CRect dst, int x, int y, int sx, int sy, int w, int h, CInfoMode pInfoMode)
	{
		// Zoom factors are percentages and the division is integer: w 40 at nZoomX 150 gives 60.
		int nZoomW				= w * pInfoMode.nZoomX / 100;
		int nZoomH				= h * pInfoMode.nZoomY / 100;
		rtSrc.left				= x + sx;
		rtSrc.right				= x + sx + nZoomW;
		rtSrc.top				= y + sy;
		rtSrc.bottom			= y + sy + nZoomH;
		SetRect(dst, rtSrc);
	}

	// 맵 좌표값으로 영역 셋팅
	public static void SetRect(CRect dst, int x, int y, CPoint ptPos, int w, int h, CInfoMode pInfoMode)
	{
		// Same as the previous overload, but offset by a map position instead of a second x/y
		// pair.
		int nZoomW				= w * pInfoMode.nZoomX / 100;
		int nZoomH				= h * pInfoMode.nZoomY / 100;
		rtSrc.left				= x + ptPos.x;
		rtSrc.right				= x + ptPos.x + nZoomW;
		rtSrc.top				= y + ptPos.y;
		rtSrc.bottom			= y + ptPos.y + nZoomH;
		SetRect(dst, rtSrc);
	}
	
	// 이미지 영역 셋팅
	public static void SetRect(CRect dst, int x, int y, int w, int h)
	{
		dst.left				= x;
		dst.right				= x + w;
		dst.top					= y;
		dst.bottom				= y + h;
	}
	
	// 이미지 영역 셋팅
	public static void SetRect(CRect dst, CRect src)
	{
		dst.left				= src.left;
		dst.right				= src.right;
		dst.top					= src.top;
		dst.bottom				= src.bottom;
	}
	
	// 이미지 영역 셋팅
	public static void SetRect(CRect dst, CPoint pt, int w, int h)
	{
		dst.left				= pt.x;
		dst.right				= pt.x + w;
		dst.top					= pt.y;
		dst.bottom				= pt.y + h;
	}

	// 이미지 영역 셋팅
	public static void SetRectZoom(CPoint pt, CRect dst, int nZoomKind, int nZoomX, int nZoomY)
	{
		// Kinds 1 to 4 scale the rectangle while keeping one corner fixed: left-top, left-bottom,
		// right-top and right-bottom in that order. With kind 1, left 0, right 100 and nZoomX 50,
		// right becomes 50.
		if(nZoomKind == 1)
		{
			rtSrc.left			= dst.left;
			rtSrc.right			= dst.left + ( ((dst.right - dst.left) * nZoomX) / 100f);
			rtSrc.top			= dst.top;
			rtSrc.bottom		= dst.top + ( ( (dst.bottom - dst.top) * nZoomY) / 100f);
		}
		else if(nZoomKind == 2)
		{
			rtSrc.left			= dst.left;
			rtSrc.right			= dst.left + ( ((dst.right - dst.left) * nZoomX) / 100f);
			rtSrc.top			= dst.bottom - ( ( (dst.bottom - dst.top) * nZoomY) / 100f);
			rtSrc.bottom		= dst.bottom;
		}
		else if(nZoomKind == 3)
		{
			rtSrc.left			= dst.right - ( ((dst.right - dst.left) * nZoomX) / 100f);
			rtSrc.right			= dst.right;
			rtSrc.top			= dst.top;
			rtSrc.bottom		= dst.top + ( ( (dst.bottom - dst.top) * nZoomY) / 100f);
		}
		else if(nZoomKind == 4)
		{
			rtSrc.left			= dst.right - ( ((dst.right - dst.left) * nZoomX) / 100f);
			rtSrc.right			= dst.right;
			rtSrc.top			= dst.bottom - ( ( (dst.bottom - dst.top) * nZoomY) / 100f);
			rtSrc.bottom		= dst.bottom;
		}
		else
		{
			// Any other kind scales each edge around pt using integer math. With pt.x 50, left 0
			// and zoom 50, left becomes 50 + (-50 × 50 / 100) = 25.
			rtSrc.left			= pt.x + ( ((int)dst.left - pt.x) * nZoomX / 100);
			rtSrc.right			= pt.x + ( ((int)dst.right - pt.x) * nZoomX / 100);
			rtSrc.top			= pt.y + ( ((int)dst.top - pt.y) * nZoomY / 100);
			rtSrc.bottom		= pt.y + ( ((int)dst.bottom - pt.y) * nZoomY / 100);
		}
		
		SetRect(dst, rtSrc);
	}

	// 위치 셋팅
	public static void SetPoint(CPoint pt, CPoint pt2)
	{
		pt.x					= pt2.x;
		pt.y					= pt2.y;
	}
	public static void SetPoint(CPoint pt, Vector2 pt2)
	{
		pt.x					= (int)pt2.x;
		pt.y					= (int)pt2.y;
	}

	// 위치 셋팅
	public static void SetPoint(CPoint pt, CPoint ptSrc, CPoint ptMove)
	{
		pt.x					= ptSrc.x + ptMove.x;
		pt.y					= ptSrc.y + ptMove.y;
	}

	// 위치 픽셀값으로 셋팅
	public static void SetPoint(CPoint pt, int x, int y)
	{
		pt.x					= x;
		pt.y					= y;
	}
	
	// 위치 맵 인덱스로 셋팅
	public static void SetPointTile(CPoint pt, int x, int y)
	{
		// Converts a tile index to the centre pixel of a 32-pixel tile: tile 3 gives 112.
		pt.x					= x * 32 + 16;
		pt.y					= y * 32 + 16;
	}

	// 위치 셋팅
	public static void SetPoint(CPoint pt, int x, int y, int nMaxX, int nMaxY)
	{
		// Clamps each axis to 0 through nMax - 1: -5 becomes 0, and nMaxX becomes nMaxX - 1.
		pt.x					= MIN( MAX(0, x), nMaxX - 1 );
		pt.y					= MIN( MAX(0, y), nMaxY - 1 );
	}
	
	// 위치 셋팅 (마을)
	public static void SetPointTownResponse(CPoint pt, int x, int y)
	{
		// Adds jitter of -32 to 32 inclusive on each axis around the tile centre. Each call draws
		// twice from the shared Rand sequence.
		pt.x					= x * 32 + 16 + Rand(-32, 32);
		pt.y					= y * 32 + 16 + Rand(-32, 32);
	}

	// 위치 이동 (기준 픽셀/맵 좌표값)
	public static void SetMovePoint(CPoint pt, int nMoveX, int nMoveY)
	{
		pt.x					+= nMoveX;
		pt.y					+= nMoveY;
	}

	// 프리팹을 가져오기위한 딕셔너리 캐시
	private Dictionary<string, GameObject> _ObjCache = new Dictionary<string, GameObject>();

	// 프리팹을 가져오는 부분으로 기존 LoadUIPrefab을 대체함.
	// 리소스 타입은 구분하지 않으며 로드 속도를 줄이기 위해 캐시에 담음.
	public GameObject LoadPrefab( string path )
	{
		// Looks up the cache first. Only successful loads are added, so a missing path calls
		// Resources.Load again on every call. The cache belongs to the instance, so calls must go
		// through the same Util object to share it.
		GameObject objPrefab = null;
		_ObjCache.TryGetValue( path, out objPrefab );
		if( objPrefab == null )
		{
			objPrefab = Resources.Load( path ) as GameObject;   
			if( objPrefab != null )
				_ObjCache.Add( path, objPrefab );
		}

		return objPrefab;
	}

	// 3자리마다 콤마를 추가한다.
	public static string ValueAddComma( int nValue )
	{
		// "N0" uses the current culture's group separator, so 1234567 becomes "1,234,567" under
		// en-US.
		return nValue.ToString("N0");
	}
	
	// 소수점 한자리면 한자리 표시, 0이면 0표시
	public static string ValueAddPoint( int nValue )
	{
		// The value is in tenths: 25 gives "2.5" and 30 gives "3".
		if(nValue % 10 == 0)
			return (nValue / 10).ToString("N0");
		return (nValue / 10f).ToString("N1");
	}
	
	// 소수점 두자리면 두자리 표시, 0이면 0표시
	public static string ValueAddDoublePoint( int nValue )
	{
		// The value is in hundredths: 125 gives "1.25" and 300 gives "3".
		if(nValue % 100 == 0)
			return (nValue / 100).ToString("N0");
		return (nValue / 100f).ToString("N2");
	}

	// 각도에서 방향으로 변환
	public static int Get_AngleToDir(int nAngle)
	{
		// A negative input stays negative after %, so any value from -359 to 45 maps to 2.
		nAngle					%= 360;
		int nCurDir;
		// Quarter-circle ranges follow the Get_CalcuAngle convention: roughly up gives 2, right
		// gives 3, down gives 0 and left gives 1.
		if(nAngle <= 45 || nAngle > 315)						nCurDir			= 2;
		else if(nAngle > 45 && nAngle <= 135)					nCurDir			= 3;
		else if(nAngle > 135 && nAngle <= 225)					nCurDir			= 0;
		else													nCurDir			= 1;
		return nCurDir;
	}
	
	// 방향에서 각도로 변환
	public static int Get_DirToAngle(int nDir)
	{
		// The inverse of Get_AngleToDir: 0 gives 180, 1 gives 270, 2 gives 0 and 3 gives 90.
		return ((nDir + 2) * 90) % 360;
	}

	/// <summary>
	/// Shared result object; callers must copy it before the next call to Set_TouchEffectPos.
	/// </summary>
	private static CPoint ptEffect		= new CPoint();
	// 원 영역 내에서만 이펙트 위치 셋팅
	public static CPoint Set_TouchEffectPos(int nRange, CPoint ptStart, CPoint ptTarget)
	{
		// Compares squared distances to avoid a square root. A target outside the circle is pulled
		// onto its edge along the same angle: start (0,0), target (0,-100) and range 40 give angle
		// 0 and an effect at (0,-40).
		int nCalDistance		= (ptStart.x - ptTarget.x)*(ptStart.x - ptTarget.x) + (ptStart.y - ptTarget.y)*(ptStart.y - ptTarget.y);
		int nCalRange			= nRange*nRange;
		int nCalAngle			= Get_CalcuAngle(ptStart, ptTarget, 180);
		if(nCalDistance > nCalRange)
		{
			double fWidthAngle	= Get_MathSin(nCalAngle);
			double fHeightAngle	= -Get_MathCos(nCalAngle);
			ptEffect.x			= ptStart.x + ROUND_OFF(fWidthAngle * nRange);
			ptEffect.y			= ptStart.y + ROUND_OFF(fHeightAngle * nRange);
		}
		else
		{
			ptEffect.x			= ptTarget.x;
			ptEffect.y			= ptTarget.y;
		}
		return ptEffect;
	}

	// 범위에 따른 각도 - 일반공격
	public static int Check_Range(int nRange, CPoint ptStart, CPoint ptTarget, int nCurAngle)
	{
		// A range of 0 always returns -1. Otherwise the result is either -1 for out of range or
		// the angle from Get_CalcuAngle.
		if(nRange == 0)				return -1;

		// 원 범위 셋팅
		int nCalDistance		= (ptStart.x - ptTarget.x)*(ptStart.x - ptTarget.x) + (ptStart.y - ptTarget.y)*(ptStart.y - ptTarget.y);
		int nCalRange			= nRange*nRange;
		
		// 하나라도 크면 -1 반환
		if(nCalDistance > nCalRange)							return -1;

		return Get_CalcuAngle(ptStart, ptTarget, nCurAngle);			// 각도값 반환
	}
	
	// 범위에 따른 각도 - 부채꼴
	public static int Check_ArcRange(int nRangeWidth, int nRangeHeight, int nRangeAngle, CPoint ptStart, CPoint ptTarget)
	{
		// Returns the direction to the target, or -1 when Get_CalcuCollision rejects the target.
		// When the points coincide, the direction falls back to nRangeAngle.
		int nCurAngle			= Get_CalcuAngle(ptStart, ptTarget, nRangeAngle);
		if(!Get_CalcuCollision(ptStart, nCurAngle, nRangeAngle, nRangeWidth, nRangeHeight, ptTarget))		return -1;
		return nCurAngle;
	}
	
	// 범위에 따른 각도 - 일반공격
	public static bool Check_AttackRange(int nRange, int nRangeAngle, int nCurAngle, CPoint ptStart, CPoint ptTarget)
	{
		// 원 범위 Check
		int nAngle				= Check_Range(nRange, ptStart, ptTarget, nCurAngle);
		if(nAngle < 0)											return false;
		
		// 각도 Check
		int nRealAngle			= ABS(nAngle-nCurAngle);
		if(nRealAngle > 180)									nRealAngle = 360 - nRealAngle;
		if(nRealAngle > nRangeAngle)							return false;
		return true;
	}

	// 공격 간격 셋팅
	public static void AttackInfo_Init(CAttackInfo pAttackInfo)
	{
		// A value of -1 marks no skill and no attack type.
		pAttackInfo.nSkillNo						= -1;
		pAttackInfo.nSkillLevel						= 0;
		pAttackInfo.nAttackType						= -1;
		pAttackInfo.nMaxAttack						= 0;
		pAttackInfo.nCurAttack						= 0;
	}

	// 공격 간격 값 얻어오기
	public static void SetAttackInfo(CAttackInfo pAttackInfo, CAttackInfo pAttackInfo2)
	{
		pAttackInfo.nSkillNo						= pAttackInfo2.nSkillNo;
		pAttackInfo.nSkillLevel						= pAttackInfo2.nSkillLevel;
		pAttackInfo.nAttackType						= pAttackInfo2.nAttackType;
		pAttackInfo.nMaxAttack						= pAttackInfo2.nMaxAttack;
		pAttackInfo.nCurAttack						= pAttackInfo2.nCurAttack;
	}

	// 데미지 범위 관련 구조체
	static private CTargetRange pTargetRange		= new CTargetRange();
	/// <summary>
	/// An nAngle of -1 marks the shared range as unset.
	/// </summary>
	public static void TargetRange_Init()
	{
		pTargetRange.nKind							= 0;
		pTargetRange.nSide							= 0;
		pTargetRange.nFront							= 0;
		pTargetRange.nAngle							= -1;
		pTargetRange.nDamage						= 0;
	}

	// 공격 범위 리턴
	public static CTargetRange SetTargetRange(CSprite pSpr, int nAniNo, int nCurDamage)
	{
		// Rounds the animation number down to a multiple of 4, so animations 12 to 15 all read the
		// touch data of 12.
		int rectAniNo								= (nAniNo >> 2) << 2;
		CSprAni pSprAni								= pSpr.pSprAni[rectAniNo];
		int nMaxTarget								= pSprAni.nTouch;

		CRect rtTarget;
		int	nFixed									= 0;
		int nRangeKind								= 0;

		// In game mode 4, a fixed size read from data code 61164, column 23, replaces the sprite's
		// touch rectangles.
		if(GameInfoManager.Instance.m_nGameMode == 4)
			nFixed									= DataUtil.GetInfo(Util.GetCode(6, 1, 164), 23);
		
		TargetRange_Init();
		if(nFixed == 0)
		{
			// The hit index is capped at the last touch rectangle. nCurDamage must be at least 1.
			if(nMaxTarget < nCurDamage)				rtTarget    = pSprAni.rtTouch[nMaxTarget-1].rt;	//캐릭터별 타격범위 읽기
			else									rtTarget	= pSprAni.rtTouch[nCurDamage-1].rt;		//캐릭터별 타격범위 읽기
			// Side is half the rectangle width and front is the full height. A top other than 0
			// switches to range kind 1.
			pTargetRange.nSide							= (int)(rtTarget.right - rtTarget.left) >> 1;
			pTargetRange.nFront							= (int)(rtTarget.bottom - rtTarget.top);
			if((int)rtTarget.top != 0)					nRangeKind = 1;
		}
		else
		{
			pTargetRange.nSide							= nFixed;
			pTargetRange.nFront							= nFixed;
		}
		pTargetRange.nDamage						= nCurDamage;

		if(nRangeKind == 0)
		{
			// Kind 0 uses a half-angle of 90 and counts as a circle when side equals front. A
			// rectangle 80 wide and 40 tall with top 0 gives side 40 and front 40, so it is a
			// circle.
			pTargetRange.nAngle						= 90;
			if(pTargetRange.nSide == pTargetRange.nFront)		pTargetRange.nKind = 1;	// 원
			else												pTargetRange.nKind = 2;	// 타원
		}
		else
		{
			// Kind 1 uses 180 and compares side with half of front.
			pTargetRange.nAngle						= 180;
			if(pTargetRange.nSide == pTargetRange.nFront >> 1)	pTargetRange.nKind = 1;	// 원
			else												pTargetRange.nKind = 2;	// 타원
		}

		// Returns the shared static object, which the next call overwrites.
		return pTargetRange;
	}

	// Casting - 공격자의 Sprite
	public CSprite GetObjectSprite(int nAttacker, int nAttackerIndex)
	{
		CSprite pSpr					= null;
		// Attacker 1 reads the hero, 5 indexes the monster array and 6 indexes the
		// battle-character array. Any other value returns null.
		if(nAttacker == 1)				pSpr = cHero.m_pHero.pSpr;
		else if(nAttacker == 5)			pSpr = cMonster.m_pMon[nAttackerIndex].pSpr;
		else if(nAttacker == 6)			pSpr = cBattleChar.m_pBattle[nAttackerIndex].pSpr;
		return pSpr;
	}
	
	// Casting - 공격자의 Effect Sprite
	public CSprite GetObjectEffect(int nAttacker, int nAttackerIndex)
	{
		CSprite pSpr					= null;
		if(nAttacker == 1)				pSpr = cHero.m_pHero.pEffectSpr;
		else if(nAttacker == 5)			pSpr = cMonster.m_pMon[nAttackerIndex].pEffectSpr;
		else if(nAttacker == 6)			pSpr = cBattleChar.m_pBattle[nAttackerIndex].pEffectSpr;
		return pSpr;
	}
	
	// Casting - 공격자의 FrameInfo
	public CFrameInfo GetObjectFrameInfo(int nAttacker, int nAttackerIndex)
	{
		CFrameInfo pFrameInfo			= null;
		if(nAttacker == 1)				pFrameInfo = cHero.m_pHero.pFrameInfo;
		else if(nAttacker == 5)			pFrameInfo = cMonster.m_pMon[nAttackerIndex].pFrameInfo;
		else if(nAttacker == 6)			pFrameInfo = cBattleChar.m_pBattle[nAttackerIndex].pFrameInfo;
		return pFrameInfo;
	}
	
	// Casting - 공격자의 Attack State를 알아옴
	public int GetObjectAttack(int nAttacker, int nAttackerIndex)
	{
		int nAttack						= 0;
		// Reads nAtkFrame for the attacker's current animation frame. Unknown attacker values give
		// 0.
		if(nAttacker == 1)				nAttack = cHero.m_pHero.pSpr.pSprAni[cHero.m_pHero.nAniNo].pActionValue[cHero.m_pHero.pFrameInfo.nAniFrame].nAtkFrame;
		else if(nAttacker == 5)			nAttack = cMonster.m_pMon[nAttackerIndex].pSpr.pSprAni[cMonster.m_pMon[nAttackerIndex].nAniNo].pActionValue[cMonster.m_pMon[nAttackerIndex].pFrameInfo.nAniFrame].nAtkFrame;
		else if(nAttacker == 6)			nAttack = cBattleChar.m_pBattle[nAttackerIndex].pSpr.pSprAni[cBattleChar.m_pBattle[nAttackerIndex].nAniNo].pActionValue[cBattleChar.m_pBattle[nAttackerIndex].pFrameInfo.nAniFrame].nAtkFrame;
		return nAttack;
	}

	// 넓이 리턴
	public static int GetObjectWidth(CSprite pSpr, int nAniNo)
	{
		int nWidth						= 0;
		// Width comes from the first frame rectangle of the animation. It is 0 while the first
		// image has no texture.
		if(pSpr.pImg[0].texture != null)
			nWidth						= (int)(pSpr.pSprAni[nAniNo].pRect[0].right - pSpr.pSprAni[nAniNo].pRect[0].left);
		return nWidth;
	}

	// 높이 리턴
	public static int GetObjectHeight(CSprite pSpr, int nAniNo)
	{
		int nHeight						= 0;
		// The height is minus the top of the first rectangle, so a top of -60 gives 60.
		if(pSpr.pImg[0].texture != null)
			nHeight						= (int)-(pSpr.pSprAni[nAniNo].pRect[0].top);
		return nHeight;
	}
	
	// 줌계수 리턴
	public static int GetObjectZoom(int nWidth, int nHeight, int nMaxWidth, int nMaxHeight)
	{
		// Percentage scale that fits both limits, taking the smaller of the two: 200×100 into
		// 100×100 gives 50.
		int nWidthZoom					= 100;
		int nHeightZoom					= 100;
		if(nWidth > nMaxWidth)			nWidthZoom = (nMaxWidth * 100) / nWidth;
		if(nHeight > nMaxHeight)		nHeightZoom = (nMaxHeight * 100) / nHeight;
		return MIN(nWidthZoom, nHeightZoom);
	}

	// 그림자 리턴
	public static int GetShadowZoom(int nWidth)
	{
		// Width 80 maps to 100 percent, and 40 maps to 50.
		int nZoom						= nWidth * 100 / 80;
		return nZoom;
	}
	
	// 위치 배열에서 빈자리 탐색
	public static int GetTailPosIndex(CPoint[] ptPos)
	{
		// An entry at (0,0) counts as free. The array needs at least 5000 entries unless a free
		// one comes earlier. When nothing is free, the result is 0, the same as when slot 0 is
		// free.
		for(int i = 0 ; i < 5000 ; i++)
		{
			if(ptPos[i].x == 0 && ptPos[i].y == 0)
				return i;
		}
		return 0;
	}

	// 탐색할 노드 자료 구조에서 빈자리 어딘지 탐색
	public static int GetTailMapIndex(int[] nMap)
	{
		// Same search over 1000 ints, where 0 marks a free slot.
		for(int i = 0 ; i < 1000 ; i++)
		{
			if(nMap[i] == 0)
				return i;
		}
		return 0;
	}

	// 직업별 마지막 공격 단계 얻어오기
	private static readonly int[]	nAttackCount			= { 0, 3, 5, 5, 3, 4, 4, 3, 5, 4, 3, 4, 4, 3, 5, 5 };
	/// <summary>
	/// Class 2 gives 5 - 1 = 4. nClass must be 0 to 15.
	/// </summary>
	public static int GetFinalAttack(int nClass)
	{
		return (nAttackCount[nClass]-1);
	}
	// 직업별 첫 액션 셋팅
	private static readonly int[]	nClassFirst				= { 2, 5, 8, 11, 14 };
	
	
	// 동작 값 사용 초기화
	public static void ActionList_Init(CActionList pActionList)
	{
		pActionList.nKind				= 0;
		pActionList.nValue				= 0;
		pActionList.nAngle				= 0;
		pActionList.nCurFrame			= 0;
	}

	// 동작 값 사용 초기화
	public static void ActionValue_Init(CActionValue pActionValue)
	{
		pActionValue.nAtkFrame			= 0;
		pActionValue.nBlow				= 0;
		pActionValue.nKnock				= 0;
		pActionValue.nUpper				= 0;
		pActionValue.nPull				= 0;
		pActionValue.nSpecialAction		= 0;
		pActionValue.nSpecialTime		= 0;
	}
	
	// pActionValue 세팅
	public static void SetActionValue(CActionValue pActionValue, CActionValue pActionValue2)
	{
		pActionValue.nAtkFrame				= pActionValue2.nAtkFrame;
		pActionValue.nBlow					= pActionValue2.nBlow;
		pActionValue.nKnock					= pActionValue2.nKnock;
		pActionValue.nUpper					= pActionValue2.nUpper;
		pActionValue.nPull					= pActionValue2.nPull;
		pActionValue.nSpecialAction			= pActionValue2.nSpecialAction;
		pActionValue.nSpecialTime			= pActionValue2.nSpecialTime;
	}

	// 액션 리스트 키 별로 프레임 반환
	public static int GetActionList_MaxFrame(int nKind)
	{
		int nFrame						= 0;
		
		// Frame counts come from the matching GameGlobal move tables. Unlisted kinds give 0.
		if(nKind == 1)					nFrame = GameGlobal.m_nShotMove.Length;		// 원거리 공격편차
		else if(nKind == 2 || nKind == 3)
			nFrame						= GameGlobal.m_nKnockMove.Length;			// 넉백
		else if(nKind == 4)				nFrame = GameGlobal.m_nUpperMove.Length;	// 띄우기 넉백
		else if(nKind == 5 || nKind == 6)
			nFrame						= GameGlobal.m_nBlowMove.Length;			// 날려보내기, 폭발 넉백
		else if(nKind == 7)				nFrame = GameGlobal.m_nResponseMove.Length;	// 캐릭터 입장
		return nFrame;
	}

	// 죽도록 맞을 때 Alpha로 빠지는 프레임 리턴
	public static int Get_DieAlphaFrame()
	{
		// Blow-move length minus 11.
		return (GameGlobal.m_nBlowMove.Length - 11);
	}

	// 프레임 값 사용 초기화
	public static void FrameInfo_Init(CFrameInfo pFrameInfo)
	{
		if(pFrameInfo == null)
			return;
		
		// A null record is ignored. Otherwise it restarts at frame 0.
		SetFrameInfo(pFrameInfo, 0);
	}

	// 프레임 값 사용 초기화
	public static void SetFrameInfo(CFrameInfo pFrameInfo, int nAniFrame)
	{
		pFrameInfo.nAniFrame				= nAniFrame;
		pFrameInfo.nCurGroupIndex			= 0;
		pFrameInfo.nRepeatCount				= 0;
		pFrameInfo.nGroupCount				= 0;
		// Also resets the casting record, which must be non-null. Its maximum is reset to 3.
		SetCastingInIt(pFrameInfo.pCasting);
	}

	// 캐스팅 값 사용 초기화
	public static void SetCastingInIt(CCasting pCasting)
	{
		pCasting.nCastingState				= 0;
		pCasting.nMaxCasting				= 3;
		pCasting.nCurCasting				= 0;
		pCasting.nSkillCode					= 0;
	}
	
	// 직업별 공격 애니번호 변경
	public static int GetAttackAni(int nClass, int nAttackType)
	{
		// Uses the same groups of three as GetBasicWeapon. For class 6 with attack type 1, the
		// group is 1, so nClassFirst is 5 and the result is 1 + (6 - 5) × 2 = 3.
		return (nAttackType + ((nClass - nClassFirst[(nClass-1)/3]) << 1));
	}
	
	// 직업별 스킬 애니번호 변경
	private static readonly int[]	nClassSkill		= { 8, 20, 32, 44, 56 };
	public static int GetSkillAni(int nClass, int nSkillNo)
	{
		// Class 7 is in group 2, so the result is nSkillNo - 32.
		return (nSkillNo - nClassSkill[(nClass-1)/3]);
	}

	// 타격 횟수 얻어오기
	public static int GetDamageCount(CSprite pSpr, int nAniNo, CFrameInfo FrameInfo)
	{
		// Resets the caller's FrameInfo and plays the animation through Sprite_SetAniInfo,
		// counting frames whose nAtkFrame is above 0. The loop depends on that call advancing
		// nAniFrame. FrameInfo is left at the end of the animation.
		CSprAni pSprAni						= ForceSprite.Instance.GetSpriteAni(pSpr, nAniNo);
		int nDamage							= 0;

		FrameInfo_Init(FrameInfo);
		if(pSprAni == null)					return nDamage;
		
		while(FrameInfo.nAniFrame < pSprAni.nCnt)
		{
			int nAttackFrame				= pSprAni.pActionValue[FrameInfo.nAniFrame].nAtkFrame;
			if(nAttackFrame > 0)			nDamage++;
			ForceSprite.Instance.Sprite_SetAniInfo(pSprAni, FrameInfo);
		}
		return nDamage;
	}

	// 캐릭터 선택창에서 랜덤으로 인덱스 추출
	public static int[] Get_NotDuplicateValue(int nListCount, int nSelectCount)
	{
		int[] nRandValue				= new int[nListCount];
		int[] nRetValue					= new int[nSelectCount];
		
		// A partial Fisher-Yates shuffle: each pick is replaced by the last value still in the
		// pool, and the pool shrinks, so no index repeats. nSelectCount must not exceed
		// nListCount.
		for(int i = 0 ; i < nListCount ; i++)	nRandValue[i] = i;
		for(int i = 0 ; i < nSelectCount ; i++)
		{
			int nRand					= Rand(0, nListCount-1);
			nRetValue[i]				= nRandValue[nRand];
			nRandValue[nRand]			= nRandValue[--nListCount];
		}
		return nRetValue;
	}

	// 미리 계산된 이동에 대한 값 계산 초기화
	public static void FindPath_Init(CFindPath pFindPath)
	{
		pFindPath.nIndex						= 0;
		pFindPath.nFrame						= 0;
		pFindPath.bReset						= false;
		// Clears the first 200 positions to (0,0), the value GetTailPosIndex treats as free.
		for(int i = 0 ; i < 200 ; i++)					SetPoint(pFindPath.ptPos[i], 0, 0);
	}
	
	// 해킹 관련 체크
	public static double GetTotalSeconds()
	{
		// Seconds from the fixed epoch in the code to the local now. Neither value is converted to
		// UTC, so the local offset is included.
		System.DateTime nowCalDate				= System.DateTime.Now;
		System.DateTime startCalDate			= new System.DateTime(1970, 1, 1, 0, 0, 0);
		System.TimeSpan SpendTime				= nowCalDate-startCalDate;
		return SpendTime.TotalSeconds;
	}

	static public void SetAddServertime(double addtime)
	{
		Util._AddServerTime	= addtime;
	}

	// Tower - 현재 시간 알아오기
	public static string GetServerTime()
	{
		// Local time plus the server offset, in 24-hour HH:mm.
		System.DateTime calDate					= System.DateTime.Now.AddSeconds(_AddServerTime);
		return calDate.ToString("HH:mm");
	}
	
	// 시간을 문자로 변환
	public static string ConvertTimeToString(int time)
	{
		// The input is milliseconds. Under a minute, it shows seconds, with negative values shown
		// as 0.
		time						/= 1000;

		if(time < 60)
		{
			time					= (time < 0) ? 0 : time;
			return string.Format(Lean.LeanLocalization.GetText("FM_TIME_0"), time);
		}
		
		// 3725000 ms is 3725 s, giving 1 h, 2 min and 5 s. With hours present, only hours and
		// minutes are shown.
		int nHour					= (time / 3600);
		int nMin					= (time - (nHour * 3600)) / 60;
		int nSec					= time % 60;
		if(nHour == 0)
		{		
			// 120000 ms gives FM_TIME_4 with 2, and 125000 ms gives FM_TIME_1 with 2 and 5.
			if(nSec == 0)			return string.Format(Lean.LeanLocalization.GetText("FM_TIME_4"), nMin);			
			return string.Format(Lean.LeanLocalization.GetText("FM_TIME_1"), nMin, nSec);
		}
		if(nMin == 0)				return string.Format(Lean.LeanLocalization.GetText("FM_TIME_2"), nHour);
		return string.Format(Lean.LeanLocalization.GetText("FM_TIME_3"), nHour,  nMin);
	}
	
	// 프레임을 시간으로 변환
	public static string ConvertFrameToTime(int frame)
	{
		// Rounds frames up to seconds at 30 per second: 31 frames gives "0:02", and 1830 frames
		// gives "1:01".
		int chkSec = ((frame + 30 - 1) / 30);
		int chkMin = chkSec / 60;
		return string.Format ("{0:D1}:{1:D2}",chkMin,chkSec % 60);		
	}

	public static string ConvertMilliSecondToTime(int milli, int plus = 999)
	{
		// With the default plus of 999, milliseconds round up to whole seconds: 1001 gives "0:02".
		// Passing 0 truncates instead.
		int chkSec = ((milli + plus) / 1000);
		int chkMin = chkSec / 60;
		return string.Format ("{0}:{1:D2}",chkMin,chkSec % 60);		
	}

	public static int ChangeGradeToAniNo(int grade)
	{
		// Grades 1 to 30 map to bands of five: 1 to 5 give 1, and 26 to 30 give 6. Anything else
		// gives 0.
		if(grade <= 0 || grade >= 31)
			return 0;
		
		return ((grade - 1) / 5) + 1;
	}

	public static string ChangeGradeToTier(int grade)
	{
		if(grade >= 31 || grade <= 0)
			return Lean.LeanLocalization.GetText("DT_GRADE_6");

		// Grade 30 gives index 0 (DT_GRADE_5), and grade 1 gives 29 / 5 = 5 (DT_GRADE_0).
		return Lean.LeanLocalization.GetText(LABELS_GRADES[(30 - grade) / 5]);
	}
	
	// 3.0 개편 Rank Grade
	public static string GetTextRankGrade(int grade)
	{
		// Indexes from the end, so grade must be 0 to 5: grade 5 reads the first label.
		return Lean.LeanLocalization.GetText(LABELS_GRADES[5 - grade]);
	}

	// 이펙트 값 사용 초기화
	public static void DashInfo_Init(CDashInfo pDashInfo)
	{
		pDashInfo.nDashCount				= 0;
		pDashInfo.nDashDelay				= 0;
		FrameInfo_Init(pDashInfo.pFrameInfo);
	}
	
	// 대쉬 이펙트 초기화
	public static void Set_DashEffect_Reset(CDashEffect pDashEffect)
	{
		pDashEffect.nAniNo					= 0;
		pDashEffect.nAniCnt					= 0;
		// A frame of -1 makes the first increment in DashEffect_Proc land on 0.
		pDashEffect.nFrame					= -1;
		SetPoint(pDashEffect.ptPos, 0, 0);
		pDashEffect.bEffect					= false;
	}
	
	// 캐릭터 이펙트 추가
	public static void SetDashPos(CDashInfo pDashInfo, CPoint ptTarget, int nAngle)
	{
		// Places the dash point 16 pixels from the target in direction nAngle, using the same
		// sin/-cos convention. Angle 90 gives an offset of (16, 0).
		double fAngle						= Get_MathSin(nAngle);
		double fCosAngle					= -Get_MathCos(nAngle);
		int nPtX							= ROUND_OFF(fAngle * 16);
		int nPtY							= ROUND_OFF(fCosAngle * 16);
		
		SetPoint(pDashInfo.ptDash, ptTarget.x + nPtX, ptTarget.y + nPtY);		// 타겟 팔부분
	}
	
	// 직업별 기변신 요소
	public static void DashEffect_Proc(CDashInfo pDashInfo)
	{
		// Steps each of the 7 slots. An active effect is reset once its frame passes nAniCnt, so
		// with nAniCnt 3 it runs through frame 3.
		for(int j = 0 ; j < 7 ; j++)
		{
			CDashEffect pDashEffect			= pDashInfo.pDashEffect[j];
			if(!pDashEffect.bEffect)										continue;
			if(++pDashEffect.nFrame > pDashEffect.nAniCnt)				Set_DashEffect_Reset(pDashEffect);
		}
	}
	
	// 액션 리스트 키 별로 프레임 반환
	private static readonly int[]	nActionKind				= { 0, 2, 13, 15, 16, 17, 3 };		// nActionKindHust[7];
	public static int GetActionKind(int nKind)
	{
		// Kinds beyond the 7-entry table give -1.
		if(nActionKind.Length > nKind)								return nActionKind[nKind];
		return (-1);
	}
	
	// 체력/마력 증감 출력에서 분수의 예외처리를 해야 한다.
	public static int GetClipValue(int nTargetValue, int nCurValue, int nMaxValue)
	{
		// Scales nTargetValue by the ratio cur/max, for example a bar 200 wide with 50 of 200
		// gives 50. Cur is capped at max, max is at least 1 to avoid dividing by zero, and the
		// product is computed as long.
		nCurValue						= MIN(nCurValue, nMaxValue);		// 예외처리
		nMaxValue						= MAX(nMaxValue, 1);				// 예외처리
		long lValue						= (long)nTargetValue*nCurValue;
		return (int)(lValue / nMaxValue);
	}

	// 암호화 코드 테이블
	private static readonly int[]	nEncryptTable		= new int[256];		// ENCRYPT_TABLE_PLACEHOLDER
	
	/// <summary>
	/// XORs each byte in [nOff, nOff + nSize) with a table entry chosen by the rolling key index in
	/// nEncrypt[0]. That index advances once per byte and is masked to wrap within 256. Running the
	/// same call again from the same starting index restores the bytes.
	/// </summary>
	public static void Encrypt_Table_Apply(byte[] pData, int nOff, int nSize, int[] nEncrypt)
	{
		for(int i = nOff ; i < nOff + nSize ; i++)
			pData[i] = Encrypt_Apply(pData[i], nEncrypt);
	}
	
	private static byte Encrypt_Apply(byte pData, int[] nEncrypt)
	{
		int nKeyIndex						= (nEncrypt[0]++);
		nKeyIndex							&= (0xff);
		return (byte)( (pData ^ nEncryptTable[nKeyIndex]) & 0xff );
	}

	// 편지 시간 설정
	public static string ConvertPostTime(int time)
	{
		// -2 has its own text. Under 60 shows seconds, under 3600 minutes, and up to 86400
		// inclusive hours, so exactly one day reads as 24 hours. Beyond that it shows days.
		if(time == -2)
			return Lean.LeanLocalization.GetText("FM_POST_TIME_0");
			
		if(time < 60)
			return string.Format(Lean.LeanLocalization.GetText("FM_POST_TIME_1"), time);
		
		if(time < 1 * 60 * 60)
		{
			int nMin						= (time / 60);
			return string.Format(Lean.LeanLocalization.GetText("FM_POST_TIME_2"), nMin);
		}

		else if(time <= 1 * 60 * 60 * 24)
		{			
			int nHour						= (time / 3600);
			return string.Format(Lean.LeanLocalization.GetText("FM_POST_TIME_3"), nHour);
		}
		else if(time > 1 * 60 * 60 * 24)
		{
			int nDay						= (time / (60 * 60 * 24));
			return string.Format(Lean.LeanLocalization.GetText("FM_POST_TIME_4"), nDay);
		}
		
		return string.Empty;
	}

	// NPC 전용 시간 초기화 추가 
	public static string ConvertConnectTime(int time)
	{
		// Same bands as ConvertPostTime without the -2 case, so negative values use the seconds
		// text.
		if(time < 60)
			return string.Format(Lean.LeanLocalization.GetText("FM_CONNECT_TIME_0"), time);
		
		if(time < 1 * 60 * 60)
		{
			int nMin						= (time / 60);
			return string.Format(Lean.LeanLocalization.GetText("FM_CONNECT_TIME_1"), nMin);
		}
		else if(time <= 1 * 60 * 60 * 24)
		{			
			int nHour						= (time / 3600);
			return string.Format(Lean.LeanLocalization.GetText("FM_CONNECT_TIME_2"), nHour);
		}
		else if(time > 1 * 60 * 60 * 24)
		{
			int nDay						= (time / (60 * 60 * 24));
			return string.Format(Lean.LeanLocalization.GetText("FM_CONNECT_TIME_3"), nDay);
		}

		return string.Empty;
	}
	
	// NPC 티켓 시간 설정
	public static string ConvertTicketTime(int time)
	{
		// Negative input gives "-". Otherwise frames are rounded up to seconds at 30 per second,
		// and results of an hour or more return an empty string.
		if(time < 0) return "-"; 
		
		time						= ((time + 30 - 1) / 30);

		if(time < 60)
		{
			time					= (time < 0) ? 0 : time;
			return string.Format(Lean.LeanLocalization.GetText("FM_TIME_0"), time);
		}
		
		int nHour					= (time / 3600);
		int nMin					= (time - (nHour * 3600)) / 60;
		int nSec					= time % 60;
		if(nHour == 0)
			return string.Format(Lean.LeanLocalization.GetText("FM_TIME_1"), nMin, nSec);
			
		return string.Empty;
	}
	
	public static void SetActiveButton(GameObject button, bool active)
	{
		// Toggles the button's parent, not the button itself, so the button must have a parent.
		button.transform.parent.gameObject.SetActive(active);
		return;
	}
	
	// 물품 판매금 계산하기
	public static int GetSellCost(int code, int level = 0, int grade = 0, int enchant = 0, int count = 1)
	{
		int nCost								= 0;
		int nCate								= Util.GetCategory(code);
		// Category 3 uses column 9 / 10, and category 1 uses (level × 1000 + grade × 100) / 50, so
		// level 2 with grade 3 gives 46. Other categories give 0 unless handled below.
		if(nCate == 3)							nCost = DataUtil.GetInfo(code, 9) / 10;
		else if(nCate == 1)
		{
			nCost								= (level * 1000 + grade * 100) / 50;
		}
		else if(nCate == 4)
		{
			// The integer division comes before multiplying by count: 95 / 10 = 9, and 9 × 3 = 27.
			nCost								= DataUtil.GetInfo(code, 5) / 10 * count;
		}
		else if(nCate == 6)
		{
			int nType							= Util.GetType(code);
			if(nType == 3)
				nCost							= ((grade + 1) * 5000 + enchant * 100) / 50;
		}
		return nCost;
	}
	
	
	// 로비 평생가방 글귀 넣기
	public static string TranslateText(int code, int count)
	{
		if(code == 0)							return string.Empty;

		
		int nCate								= Util.GetCategory(code);
		int nType								= Util.GetType(code);
		// Branches on the category decoded from the code. Category 6 resolves only type 3, through
		// the text its data row points to, and category 16 formats the amount with a unit label.
		switch(nCate)
		{
		case 6:
			if(nType == 3)
			{
				int nRefineValue				= DataUtil.GetInfo(code, 0);
				return DataUtil.GetText(nRefineValue);
			}
			break;
			
		case 16:
			if(nType == 1)					return string.Format("{0} {1}", Util.ValueAddComma(count), Lean.LeanLocalization.GetText("UI_TEXT_97"));
			else if(nType == 0)				return string.Format("{0} {1}", Util.ValueAddComma(count), Lean.LeanLocalization.GetText("UI_TEXT_176"));
			else if(nType == 3)				return string.Format("{0} {1}", Util.ValueAddComma(count), Lean.LeanLocalization.GetText("UI_TEXT_893"));
			break;

		case 1:
		case 2:
		case 3:
			return DataUtil.GetText(code);
		
		case 4:
			return string.Format("{0} x{1}", DataUtil.GetText(code), count);
		}
		
		return string.Empty;
	}

	public static string TranslateCount(int code, int count)
	{
		if(code == 0)							return string.Empty;

		int nCate								= Util.GetCategory(code);
		int nType								= Util.GetType(code);
		// Like TranslateText, but returns only the amount or short text. Category 4 gives "x" and
		// the count.
		switch(nCate)
		{
		case 6:
			if(nType == 3)
			{
				int nRefineValue				= DataUtil.GetInfo(code, 0);
				return DataUtil.GetText(nRefineValue);
			}
			break;
		case 16:								return ValueAddComma(count);

		case 1:									return DataUtil.GetText(code);
		
		case 4:									return string.Format("x{0}", count);
		}
		return string.Empty;
	}
	
	// 하과 캐릭터 분류
	public static int ConvertJobCategory(int userClass)
	{
		// Groups classes in threes: 1 to 3 give 0, and 4 to 6 give 1.
		return ((userClass - 1) / 3);
	}
	
	public static bool IsValidEmail(string email)
	{
		try
		{
			// A malformed address makes the MailAddress constructor throw FormatException, which
			// is caught and returns false.
			System.Net.Mail.MailAddress mail	= new System.Net.Mail.MailAddress(email);
			return true;
		}
		catch(System.FormatException)
		{
			return false;
		}
	}
}
