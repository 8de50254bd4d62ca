/*
 * Holds an int twice: as a plain field, and as the decimal string of its bytes encoded by
 * ByteUtil.EncryptData under a random per-instance key. SetValue writes both forms. GetValue and
 * AddValue work only from the encoded string, while GetDisplayValue returns the plain field.
 */
using UnityEngine;
using System.Security;
using System.Security.Cryptography;

public class Protect
{
  string GAME_PROTECT;
  int DO_NOT_CHEAT;

  int nEncrypt = 0;
  byte[] pValue = new byte[4];

  public Protect(int value)
  {
    nEncrypt = Util.Rand(0, 255);
    SetValue(value);
  }

  public void SetValue(int value)
  {
    DO_NOT_CHEAT = value;

    ByteUtil.Copy(value, pValue);
    ByteUtil.EncryptData(pValue, 0, 4, nEncrypt);

    GAME_PROTECT = ByteUtil.ToInt(pValue, 0).ToString();
  }

  public int GetValue()
  {
    // Reapplies EncryptData with the same key, so the stored value comes back only if that call
    // undoes itself.
    ByteUtil.Copy(int.Parse(GAME_PROTECT), pValue);
    ByteUtil.EncryptData(pValue, 0, 4, nEncrypt);

    return ByteUtil.ToInt(pValue, 0);
  }

  public void AddValue(int value)
  {
    SetValue(GetValue() + value);
  }

  public int GetDisplayValue()
  {
    return DO_NOT_CHEAT;
  }

  public int GetEncryptValue()
  {
    return nEncrypt;
  }

  public int GetStrValue()
  {
    return int.Parse(GAME_PROTECT);
  }
}
