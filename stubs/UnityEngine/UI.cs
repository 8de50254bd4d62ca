// Stand-in for the Unity engine: UnityEngine.UI. The components hold their values and fire their events;
// there is no layout and nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public virtual Material material { get; set; }
		public bool raycastTarget { get; set; } = true;

		public RectTransform rectTransform
		{
			get { return (RectTransform)transform; }
		}

		public Canvas canvas
		{
			get { return GetComponentInParent<Canvas>(); }
		}

		public virtual void SetNativeSize() { }
		public virtual void SetAllDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		/// <summary>
		/// Both cross-fades do nothing in this stub. In Unity they tween the graphic's rendered
		/// color or alpha over the duration.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

		public Sprite sprite { get; set; }
		/// <summary>
		/// Setting overrideSprite replaces sprite in this stub. In Unity the override is kept apart
		/// and sprite is unchanged.
		/// </summary>
		public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
		public float fillAmount { get; set; } = 1f;
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; }
		public bool preserveAspect { get; set; }
		public Texture mainTexture { get { return sprite == null ? null : sprite.texture; } }

		public override void SetNativeSize()
		{
			if (sprite != null)
				rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public override void SetNativeSize()
		{
			if (texture != null)
				rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
		}
	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public VerticalWrapMode verticalOverflow { get; set; }
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public float lineSpacing { get; set; } = 1f;

		// No font metrics: a plain estimate of half the font size per character.
		public float preferredWidth
		{
			get { return (text ?? "").Length * fontSize * 0.5f; }
		}

		public float preferredHeight
		{
			get { return (1 + (text ?? "").Split('\n').Length - 1) * fontSize * lineSpacing; }
		}
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }

		public Image image
		{
			get { return targetGraphic as Image; }
			set { targetGraphic = value; }
		}

		public bool IsInteractable()
		{
			// CanvasGroups are not consulted here. In Unity, a parent group with interactable off
			// makes this return false.
			return interactable;
		}

		public void Select()
		{
			EventSystem es = EventSystem.current;
			if (es != null)
				es.SetSelectedGameObject(gameObject);
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		// A click as the input module would send it: only on an active, interactable button.
		public void OnPointerClick(PointerEventData eventData)
		{
			// eventData is ignored, so null is accepted. Unity reads eventData.button and reacts
			// only to the left button.
			if (isActiveAndEnabled && interactable)
				onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public enum ToggleTransition { None = 0, Fade = 1 }

		bool m_IsOn;
		ToggleGroup m_Group;

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public Graphic graphic { get; set; }
		public ToggleTransition toggleTransition { get; set; } = ToggleTransition.Fade;

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null)
					m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null)
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn)
						m_Group.NotifyToggleOn(this);
				}
			}
		}

		// Setting it fires onValueChanged when it changes; in a group, turning one on turns the others
		// off, and the last one can't be turned off unless the group allows it.
		public bool isOn
		{
			get { return m_IsOn; }
			set { _Set(value, true); }
		}

		void _Set(bool value, bool notify)
		{
			if (m_IsOn == value)
				return;
			// As in the engine, the group rules apply while the group and the toggle are active.
			bool grouped = m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled;
			if (!value && grouped && !m_Group.allowSwitchOff && !m_Group.m_bSwitchingOff && !m_Group.AnyOtherOn(this))
				return;
			m_IsOn = value;
			if (m_IsOn && grouped)
				m_Group.NotifyToggleOn(this);
			// The stub enables or disables the graphic. Unity keeps it enabled and fades its
			// alpha.
			if (graphic != null)
				graphic.enabled = m_IsOn;
			if (notify)
				onValueChanged.Invoke(m_IsOn);
		}

		public void SetIsOnWithoutNotify(bool value)
		{
			_Set(value, false);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable)
				isOn = !isOn;
		}

		internal override void AfterClone()
		{
			ToggleGroup g = m_Group;
			m_Group = null;
			if (g != null)
			{
				m_Group = g;
				g.RegisterToggle(this);
			}
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		[NonSerialized] internal List<Toggle> m_Toggles = new List<Toggle>();
		[NonSerialized] internal bool m_bSwitchingOff;

		public bool allowSwitchOff { get; set; }

		internal void RegisterToggle(Toggle toggle)
		{
			if (!m_Toggles.Contains(toggle))
				m_Toggles.Add(toggle);
		}

		internal void UnregisterToggle(Toggle toggle)
		{
			m_Toggles.Remove(toggle);
		}

		internal bool AnyOtherOn(Toggle toggle)
		{
			foreach (Toggle t in m_Toggles)
				if (t != toggle && t != null && t.isOn)
					return true;
			return false;
		}

		public void NotifyToggleOn(Toggle toggle)
		{
			// A toggle that is not in the group is accepted here. Unity throws an
			// ArgumentException.
			m_bSwitchingOff = true;
			try
			{
				foreach (Toggle t in m_Toggles.ToArray())
					if (t != toggle && t != null)
						t.isOn = false;
			}
			finally
			{
				m_bSwitchingOff = false;
			}
		}

		public bool AnyTogglesOn()
		{
			return AnyOtherOn(null);
		}

		public IEnumerable<Toggle> ActiveToggles()
		{
			List<Toggle> on = new List<Toggle>();
			foreach (Toggle t in m_Toggles)
				if (t != null && t.isOn)
					on.Add(t);
			return on;
		}

		public void SetAllTogglesOff()
		{
			m_bSwitchingOff = true;
			try
			{
				foreach (Toggle t in m_Toggles.ToArray())
					if (t != null)
						t.isOn = false;
			}
			finally
			{
				m_bSwitchingOff = false;
			}
		}
	}

	public class InputField : Selectable
	{
		public enum ContentType { Standard = 0, Autocorrected = 1, IntegerNumber = 2, DecimalNumber = 3, Alphanumeric = 4, Name = 5, EmailAddress = 6, Password = 7, Pin = 8, Custom = 9 }
		public enum LineType { SingleLine = 0, MultiLineSubmit = 1, MultiLineNewline = 2 }
		public enum InputType { Standard = 0, AutoCorrect = 1, Password = 2 }

		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		string m_Text = "";

		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public int characterLimit { get; set; }
		public ContentType contentType { get; set; }
		public LineType lineType { get; set; }
		public InputType inputType { get; set; }
		public Text textComponent { get; set; }
		public Graphic placeholder { get; set; }
		public bool isFocused { get; private set; }
		public bool readOnly { get; set; }

		// Cut to characterLimit, then onValueChanged fires when the text changed.
		public string text
		{
			get { return m_Text; }
			set
			{
				// contentType is not applied here. Unity filters the characters by content type.
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit)
					v = v.Substring(0, characterLimit);
				if (v == m_Text)
					return;
				m_Text = v;
				if (textComponent != null)
					textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}

		public void ActivateInputField() { isFocused = true; }
		public void DeactivateInputField() { isFocused = false; }
	}

	public class ScrollRect : UIBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		Vector2 m_Normalized = new Vector2(0f, 1f);

		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public Vector2 velocity { get; set; }
		public Scrollbar horizontalScrollbar { get; set; }
		public Scrollbar verticalScrollbar { get; set; }
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

		public Vector2 normalizedPosition
		{
			get { return m_Normalized; }
			set
			{
				if (m_Normalized == value)
					return;
				// Content is not moved here. In Unity, the value is derived from the content's
				// bounds, and setting it moves the content.
				m_Normalized = value;
				onValueChanged.Invoke(value);
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return m_Normalized.x; }
			set { normalizedPosition = new Vector2(value, m_Normalized.y); }
		}

		public float verticalNormalizedPosition
		{
			get { return m_Normalized.y; }
			set { normalizedPosition = new Vector2(m_Normalized.x, value); }
		}

		public void StopMovement()
		{
			velocity = Vector2.zero;
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		float m_Value;

		public float size { get; set; } = 0.2f;
		public int numberOfSteps { get; set; }
		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

		public float value
		{
			get { return m_Value; }
			set
			{
				// numberOfSteps is ignored here. Unity rounds the value to the steps when there is
				// more than one.
				float v = Mathf.Clamp01(value);
				if (v == m_Value)
					return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
		public TextAnchor childAlignment { get; set; }
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
		public bool childForceExpandWidth { get; set; } = true;
		public bool childForceExpandHeight { get; set; } = true;
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public Vector2 spacing { get; set; }
		public Constraint constraint { get; set; }
		public int constraintCount { get; set; } = 2;
	}

	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }

		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
		public ScaleMode uiScaleMode { get; set; }
		public float matchWidthOrHeight { get; set; }
	}

	public class GraphicRaycaster : UIBehaviour { }

	public class Mask : UIBehaviour
	{
		public bool showMaskGraphic { get; set; } = true;
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		public abstract void ModifyMesh(VertexHelper vh);

		public virtual void ModifyMesh(Mesh mesh)
		{
		}
	}

	public class Shadow : BaseMeshEffect
	{
		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
		public bool useGraphicAlpha { get; set; } = true;

		/// <summary>
		/// No vertices are added, so Shadow and Outline leave the mesh unchanged. In Unity, they
		/// add offset copies of it.
		/// </summary>
		public override void ModifyMesh(VertexHelper vh)
		{
		}
	}

	public class Outline : Shadow { }

	// The vertices and triangles of a UI mesh.
	public class VertexHelper : IDisposable
	{
		List<UIVertex> m_Verts = new List<UIVertex>();
		List<int> m_Indices = new List<int>();

		public VertexHelper() { }

		public VertexHelper(Mesh m)
		{
			Vector3[] v = m.vertices;
			for (int i = 0; i < v.Length; i++)
			{
				UIVertex vert = UIVertex.simpleVert;
				vert.position = v[i];
				if (i < m.colors32.Length)
					vert.color = m.colors32[i];
				if (i < m.uv.Length)
					vert.uv0 = m.uv[i];
				m_Verts.Add(vert);
			}
			m_Indices.AddRange(m.triangles);
		}

		public int currentVertCount { get { return m_Verts.Count; } }
		public int currentIndexCount { get { return m_Indices.Count; } }

		public void Clear()
		{
			m_Verts.Clear();
			m_Indices.Clear();
		}

		public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
		{
			UIVertex v = UIVertex.simpleVert;
			v.position = position;
			v.color = color;
			v.uv0 = uv0;
			m_Verts.Add(v);
		}

		public void AddVert(UIVertex v)
		{
			m_Verts.Add(v);
		}

		public void AddTriangle(int idx0, int idx1, int idx2)
		{
			m_Indices.Add(idx0);
			m_Indices.Add(idx1);
			m_Indices.Add(idx2);
		}

		public void PopulateUIVertex(ref UIVertex vertex, int i)
		{
			vertex = m_Verts[i];
		}

		public void SetUIVertex(UIVertex vertex, int i)
		{
			m_Verts[i] = vertex;
		}

		// A triangle stream: three vertices per triangle.
		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			int start = m_Verts.Count;
			m_Verts.AddRange(verts);
			for (int i = 0; i < verts.Count; i++)
				m_Indices.Add(start + i);
		}

		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in m_Indices)
				stream.Add(m_Verts[i]);
		}

		public void FillMesh(Mesh mesh)
		{
			Vector3[] pos = new Vector3[m_Verts.Count];
			Color32[] colors = new Color32[m_Verts.Count];
			Vector2[] uv = new Vector2[m_Verts.Count];
			for (int i = 0; i < m_Verts.Count; i++)
			{
				pos[i] = m_Verts[i].position;
				colors[i] = m_Verts[i].color;
				uv[i] = m_Verts[i].uv0;
			}
			mesh.Clear();
			mesh.vertices = pos;
			mesh.colors32 = colors;
			mesh.uv = uv;
			mesh.triangles = m_Indices.ToArray();
		}

		public void Dispose()
		{
		}
	}
}
