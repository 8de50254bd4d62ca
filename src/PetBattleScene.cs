/*
 * Pet battle scene driver. It fixes a 5:3 camera and, only while its scene is the current one,
 * steps and draws the pet battle map and pet skills each frame.
 */
using UnityEngine;

public class PetBattleScene : MonoBehaviour
{
	public const string NAME = "pet_battle_scene";

	private void Awake()
	{
		Camera.main.aspect = 5.0f / 3.0f;
	}

	private void Update()
	{
		if (!gameObject.scene.name.Equals(SceneController.CurrentScene))
		{
			return;
		}

		var map = Map.Instance;
		map.PetBattleMap_Proc();
		map.Map_Draw();

		// 펫 공격
		PetSkillManager.Instance.Skill_Draw();

		Singleton<SoundManager>.Instance.Bgm_Play();
	}
}
