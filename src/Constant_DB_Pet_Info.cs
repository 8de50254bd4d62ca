/// <summary>
/// Pet table column holding the face code, after DataOffset.PET_ELEMENT (17).
/// </summary>
public enum Constant_DB_Pet_Info
{
	FACE = 18,
}
