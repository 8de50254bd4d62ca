/*
 * Tints a UI graphic with a linear gradient toward a target color. Each vertex is projected onto
 * the unit vector at the given angle. Its position between the lowest and highest projection sets
 * how far its color blends toward the target.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/*
 *  UGUIにこのスクリプトをコンポーネント追加することによって、
 *  グラデーション加工させるようになります。Angleにグラデーションの
 *  傾きを入れてあげて下さい。
 */
public class EffectGradation : BaseMeshEffect {

	//グラデーションの角度
	[Range(0, 360)]
	[SerializeField]
	private float angle;

	[SerializeField]
	private Color32 color = Color.white;

	public override void ModifyMesh(VertexHelper vh)
	{
		//UIVertexのリスト
		var vertexList = new List<UIVertex>();
		//現在のVertexを取得
		vh.GetUIVertexStream(vertexList);
		var min = float.MaxValue;
		var max = float.MinValue;
		//0度以上360度以内の値を返した後に、普通にサインとコサインの値を返す
		var grad = new Vector2 (Mathf.Cos(Mathf.Deg2Rad * angle), Mathf.Sin(Mathf.Deg2Rad * angle));
		// At angle 0 the vector is (1,0), so only x counts. Vertices at x=-50 and x=50 get blend
		// factors 0 and 1, and a vertex at x=0 gets 0.5.
		foreach (var pos in vertexList.Select (vert => vert.position.x * grad.x + vert.position.y * grad.y)) {
			max = Mathf.Max (pos, max);
			min = Mathf.Min (pos, min);
		}
		// When every vertex projects to the same value, for example angle 90 on a mesh with no
		// height, the mesh is left unchanged.
		if (max == min) {
			return;
		}
		for (var i = 0; i < vertexList.Count; i++) {
			var v = vertexList[i];
			var apos = v.position.x * grad.x + v.position.y * grad.y;
			var par = Mathf.InverseLerp (min, max, apos);
				v.color = Color32.Lerp (v.color, color, par); 
				vertexList [i] = v;

		}
		// GetUIVertexStream returns a triangle list, so the mesh is rebuilt with the matching
		// triangle-stream call.
		vh.Clear();
		vh.AddUIVertexTriangleStream(vertexList);
	}
}
