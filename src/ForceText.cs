using UnityEngine;

/// <summary>
/// Draws names and labels over the 2D scene with pooled BaseText objects, in the same screen
/// coordinates as ForceSprite (y down; the mesh space negates it). SetTextInfo sets the colour
/// and size for the following draws. The pool is rewound at the end of every frame.
/// </summary>
public class ForceText : Singleton<ForceText>
{
	private CTextObjList		m_pTextObjList;

	private Color				m_pColor = Color.white;
	private int					m_nSize = 14;

	void Awake()
	{
		m_pTextObjList = new CTextObjList();
		m_pTextObjList.Setup();
	}

	void LateUpdate()
	{
		TextObj_Init(false);
	}

	/// <summary>
	/// true returns every pooled text (a new map); false returns only those not drawn this frame.
	/// </summary>
	public void TextObj_Init(bool bAll)
	{
		if(bAll)
		{
			m_pTextObjList.Reset();
		}
		else
		{
			m_pTextObjList.ResetSurplus();
		}
	}

	public void SetTextInfo(Color pColor, int nSize)
	{
		m_pColor = pColor;
		m_nSize = nSize;
	}

	public void DrawText(string pText, int nPosX, int nPosY, TextAnchor nAnchor)
	{
		BaseText pBaseText = m_pTextObjList.GetText();

		pBaseText._TextMesh.text = pText;
		pBaseText._TextMesh.anchor = nAnchor;
		pBaseText._TextMesh.fontSize = m_nSize;
		pBaseText._TextMesh.color = m_pColor;
		pBaseText.transform.localPosition = new Vector3(nPosX, -nPosY, 0);
		pBaseText.OnRefresh();
	}

	/// <summary>
	/// Draws like DrawText and returns the drawn width: half the size for an ASCII character and
	/// the full size for any other, so "AB" at size 14 gives 14.
	/// </summary>
	public int DrawTextWidth(string pText, int nPosX, int nPosY, TextAnchor nAnchor)
	{
		DrawText(pText, nPosX, nPosY, nAnchor);

		int nWidth = 0;
		for(int i = 0; i < pText.Length; i++)
		{
			nWidth += (pText[i] < 0x80) ? (m_nSize >> 1) : m_nSize;
		}
		return nWidth;
	}
}
