using UnityEngine;
using UnityEngine.UI;
using server;

/// <summary>
/// Summary card for a pet, with icon, grade stars and background, level, enchant and element. It
/// hides itself and reappears only when given a pet that has a code.
/// </summary>
public class PetCollectionInfoUI : MonoBehaviour
{
	[SerializeField] public Image ImgGradeBG;
	[SerializeField] public Image ImgItem;

	[SerializeField] public GameObject ObjStarContainer;

	[SerializeField] public Text TxtEnchant;
	[SerializeField] public Text TxtLevel;

	[SerializeField] public Image ImgElement;

	private IconPool cIconPool;

	private Image[] pStarChildren;
    
    void Awake()
    {
        cIconPool = IconPool.Instance;
		// Cached once. RefreshInfo indexes the first six entries, so the container must yield at
		// least six Images.
		pStarChildren = ObjStarContainer.GetComponentsInChildren<Image>();
    }

	void Start()
	{        
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;

		((RectTransform)transform).offsetMin = Vector2.zero;
		((RectTransform)transform).offsetMax = Vector2.zero;
	}

	public void Initialize()
	{

		gameObject.SetActive(false);
	}

	public void RefreshInfo(CPetInfo pet)
	{		
		Initialize();

		// A null pet or Code 0 leaves the card hidden by the Initialize call above.
		if (pet == null || pet.Code == 0) return;

		gameObject.SetActive(true);                

		ImgItem.sprite = cIconPool.GetIcon(pet.nMonsterCode);
		ImgItem.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		ObjStarContainer.gameObject.SetActive(true);

		int nGrade = pet.prClass.GetValue();

		// Shows stars 0 through nGrade. For example, grade 0 shows one star and grade 2 shows
		// three. Grades of 5 or more show all six.
		for (int i = 0; i < 6; ++i)
		{
			pStarChildren[i].gameObject.SetActive(i <= nGrade);
		}
        
		if (ImgGradeBG != null)
		{
			ImgGradeBG.gameObject.SetActive(true);
			ImgGradeBG.sprite = cIconPool.GetInvenGradeIcon(nGrade);
			ImgGradeBG.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}

		TxtLevel.text = Common.FormatLevel(pet.prLevel.GetValue());

		TxtEnchant.gameObject.SetActive(true);

		int nEnchant = pet.prEnchant.GetValue();
		// The enchant shows with a plus sign, so 3 displays as "+3".
		TxtEnchant.text = string.Format("+{0}", nEnchant);

		ImgElement.sprite = cIconPool.GetElementIcon(pet.nElement);
	}
}
