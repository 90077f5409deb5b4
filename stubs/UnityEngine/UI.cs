// Stand-in for the Unity engine's UI library (UnityEngine.UI): Graphic/Image/RawImage/Text, Selectable/Button,
// Slider, Scrollbar, ScrollRect, InputField, Dropdown, CanvasScaler, GraphicRaycaster, BaseMeshEffect and
// VertexHelper. They hold their values; Button.onClick really calls its listeners; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField]
		protected Color m_Color = Color.white;
		[SerializeField]
		protected Material m_Material;
		[SerializeField]
		private bool m_RaycastTarget = true;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public virtual Material material
		{
			get { return m_Material ?? (m_Material = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" }); }
			set { m_Material = value; }
		}

		public virtual Texture mainTexture
		{
			// Null in this stub; Unity's Graphic gives its shared white texture here.
			get { return null; }
		}

		public virtual bool raycastTarget
		{
			get { return m_RaycastTarget; }
			set { m_RaycastTarget = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public virtual void SetNativeSize()
		{
		}

		/// <summary>Nothing is drawn, so no mesh is rebuilt.</summary>
		public virtual void SetVerticesDirty()
		{
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple,
			Sliced,
			Tiled,
			Filled
		}

		[SerializeField]
		private Sprite m_Sprite;
		[SerializeField]
		private Type m_Type;
		[SerializeField]
		private float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Type type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		public override Texture mainTexture
		{
			get { return m_Sprite != null ? m_Sprite.texture : null; }
		}

		/// <summary>The sprite's size.</summary>
		public override void SetNativeSize()
		{
			// Unity's Image also divides the sprite size by pixelsPerUnit and sets anchorMax to
			// anchorMin; this stub only copies the sprite's pixel size into sizeDelta, so with
			// spread anchors rect still adds the parent's size.
			if (m_Sprite != null && rectTransform != null)
			{
				rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
			}
		}
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField]
		private Texture m_Texture;

		public Texture texture
		{
			get { return m_Texture; }
			set { m_Texture = value; }
		}

		public override Texture mainTexture
		{
			get { return m_Texture; }
		}
	}

	public class Text : MaskableGraphic
	{
		[SerializeField]
		protected string m_Text = "";
		[SerializeField]
		private int m_FontSize = 14;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		/// <summary>An estimate: half the font size per narrow character, the full size per wide one.</summary>
		public virtual float preferredWidth
		{
			get
			{
				float widest = 0f;
				foreach (string line in m_Text.Split('\n'))
				{
					float w = 0f;
					foreach (char ch in line)
					{
						w += ch < 0x2E80 ? m_FontSize * 0.5f : m_FontSize;
					}
					widest = Math.Max(widest, w);
				}
				return widest;
			}
		}

		/// <summary>One font size per line.</summary>
		public virtual float preferredHeight
		{
			get { return m_Text.Split('\n').Length * m_FontSize; }
		}
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler
	{
		[SerializeField]
		private bool m_Interactable = true;
		[SerializeField]
		private Graphic m_TargetGraphic;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		/// <summary>The target graphic (the Image on the object unless set).</summary>
		public Image image
		{
			get { return m_TargetGraphic as Image; }
			set { m_TargetGraphic = value; }
		}

		protected override void Awake()
		{
			if (m_TargetGraphic == null)
			{
				m_TargetGraphic = GetComponent<Graphic>();
			}
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField]
		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		/// <summary>Calls onClick when the button is active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// eventData is not looked at here, so any pointer button clicks; Unity's Button reacts
			// only to the left button.
			if (!IsActive() || !interactable)
			{
				return;
			}
			m_OnClick.Invoke();
		}
	}

	public class Slider : Selectable
	{
		[SerializeField]
		private float m_MinValue;
		[SerializeField]
		private float m_MaxValue = 1f;
		[SerializeField]
		protected float m_Value;

		public float minValue
		{
			get { return m_MinValue; }
			set
			{
				m_MinValue = value;
				this.value = m_Value;
			}
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set
			{
				m_MaxValue = value;
				this.value = m_Value;
			}
		}

		/// <summary>Kept between minValue and maxValue.</summary>
		public virtual float value
		{
			get { return m_Value; }
			// In this stub the value is only clamped; Unity's Slider also moves its fill and
			// handle and raises onValueChanged, an event this class lacks.
			set { m_Value = Mathf.Clamp(value, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue)); }
		}
	}

	public class Scrollbar : Selectable
	{
		[SerializeField]
		private float m_Value;
		[SerializeField]
		private float m_Size = 0.2f;

		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp01(value); }
		}

		public float size
		{
			get { return m_Size; }
			set { m_Size = Mathf.Clamp01(value); }
		}
	}

	public class ScrollRect : UIBehaviour
	{
		[SerializeField]
		private bool m_Horizontal = true;
		[SerializeField]
		private float m_VerticalNormalizedPosition = 1f;

		public bool horizontal
		{
			get { return m_Horizontal; }
			set { m_Horizontal = value; }
		}

		public Vector2 velocity { get; set; }

		public float verticalNormalizedPosition
		{
			get { return m_VerticalNormalizedPosition; }
			// Stored as given in this stub, with nothing moved; Unity's ScrollRect works this
			// value out from the content and viewport bounds and moves the content when it is set.
			set { m_VerticalNormalizedPosition = value; }
		}
	}

	public class InputField : Selectable, IPointerClickHandler, IUpdateSelectedHandler
	{
		[SerializeField]
		protected Text m_TextComponent;
		[SerializeField]
		protected string m_Text = "";

		public Text textComponent
		{
			get { return m_TextComponent; }
			set { m_TextComponent = value; }
		}

		/// <summary>The text; shown in textComponent.</summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				m_Text = value ?? "";
				if (m_TextComponent != null)
				{
					m_TextComponent.text = m_Text;
				}
			}
		}

		/// <summary>As the editor makes an input field: its text shown by a Text on a child.</summary>
		protected override void Awake()
		{
			base.Awake();
			if (m_TextComponent == null)
			{
				GameObject shown = new GameObject("Text");
				shown.transform.SetParent(transform, false);
				m_TextComponent = shown.AddComponent<Text>();
			}
		}

		/// <summary>No keyboard here: nothing to open.</summary>
		public void ActivateInputField()
		{
		}

		public override void OnSelect(BaseEventData eventData)
		{
			ActivateInputField();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			ActivateInputField();
		}

		public virtual void OnUpdateSelected(BaseEventData eventData)
		{
		}
	}

	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			[SerializeField]
			private string m_Text;

			public string text
			{
				get { return m_Text; }
				set { m_Text = value; }
			}
		}

		[SerializeField]
		private List<OptionData> m_Options = new List<OptionData>();
		[SerializeField]
		private int m_Value;

		public List<OptionData> options
		{
			get { return m_Options; }
			set { m_Options = value; }
		}

		/// <summary>The chosen option, kept within the options.</summary>
		public int value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp(value, 0, Math.Max(0, m_Options.Count - 1)); }
		}

		/// <summary>Nothing is shown here.</summary>
		public void RefreshShownValue()
		{
		}
	}

	public class CanvasScaler : UIBehaviour
	{
		[SerializeField]
		protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

		public Vector2 referenceResolution
		{
			get { return m_ReferenceResolution; }
			set { m_ReferenceResolution = value; }
		}
	}

	/// <summary>
	/// Does no raycasting in this stub; Unity's GraphicRaycaster finds the graphics under a pointer
	/// for the event system.
	/// </summary>
	public class GraphicRaycaster : UIBehaviour
	{
	}

	/// <summary>A mesh modifier on a Graphic; meshes are never built here, so ModifyMesh is not called.</summary>
	public abstract class BaseMeshEffect : UIBehaviour
	{
		private Graphic m_Graphic;

		protected Graphic graphic
		{
			get
			{
				if (m_Graphic == null)
				{
					m_Graphic = GetComponent<Graphic>();
				}
				return m_Graphic;
			}
		}

		public abstract void ModifyMesh(VertexHelper vh);
	}

	/// <summary>A list of UI vertices and triangles.</summary>
	public class VertexHelper
	{
		private readonly List<UIVertex> m_Vertices = new List<UIVertex>();
		private readonly List<int> m_Indices = new List<int>();

		public int currentVertCount
		{
			get { return m_Vertices.Count; }
		}

		public void Clear()
		{
			m_Vertices.Clear();
			m_Indices.Clear();
		}

		public void PopulateUIVertex(ref UIVertex vertex, int i)
		{
			vertex = m_Vertices[i];
		}

		public void SetUIVertex(UIVertex vertex, int i)
		{
			m_Vertices[i] = vertex;
		}

		public void AddVert(UIVertex v)
		{
			m_Vertices.Add(v);
		}

		public void AddTriangle(int idx0, int idx1, int idx2)
		{
			m_Indices.Add(idx0);
			m_Indices.Add(idx1);
			m_Indices.Add(idx2);
		}

		/// <summary>Adds the stream as triangles (three vertices each).</summary>
		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			int start = m_Vertices.Count;
			m_Vertices.AddRange(verts);
			for (int i = 0; i + 2 < verts.Count; i += 3)
			{
				AddTriangle(start + i, start + i + 1, start + i + 2);
			}
		}

		/// <summary>The triangles as a stream of vertices.</summary>
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in m_Indices)
			{
				stream.Add(m_Vertices[i]);
			}
		}
	}
}
