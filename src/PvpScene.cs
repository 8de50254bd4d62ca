/*
 * PvP scene driver. It fixes a 5:3 camera and, while its scene is current, steps and draws the
 * battle map and keeps music playing.
 */
using UnityEngine;

public class PvpScene : MonoBehaviour
{
	public const string NAME = "pvp_scene";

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
		map.BattleMap_Proc();
		map.Map_Draw();

		Singleton<SoundManager>.Instance.Bgm_Play();
	}
}
