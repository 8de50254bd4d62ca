using UnityEngine;

/// <summary>
/// Holds the target pet and the material consumed to grow it.
/// </summary>
public class CPetGrowInfo
{
	public long nTargetPetDBID;
	public long nMaterialDBID;	
}
