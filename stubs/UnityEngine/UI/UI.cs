// Stand-in for UnityEngine.UI (Unity is not available here): Graphic, Text, Image, Button, Toggle, Slider and ScrollRect as state holders; nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[field: SerializeField] public Color color { get; set; } = Color.white;
		[field: SerializeField] public Material material { get; set; }

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		public virtual void SetNativeSize() { }
	}

	public class Text : Graphic
	{
		[field: SerializeField] public string text { get; set; } = "";
		[field: SerializeField] public Font font { get; set; }
		[field: SerializeField] public FontStyle fontStyle { get; set; }
	}

	/// <summary>
	/// Image does not override SetNativeSize, so the rect stays as it is; Unity's Image resizes it
	/// to the sprite's pixel size.
	/// </summary>
	public class Image : Graphic
	{
		[field: SerializeField] public Sprite sprite { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		[field: SerializeField] public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] private bool m_IsOn;

		[field: SerializeField] public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] private float m_Value;

		/// <summary>
		/// Changing either limit leaves the current value as it is; Unity's Slider clamps it again
		/// to the new range.
		/// </summary>
		[field: SerializeField] public float minValue { get; set; } = 0f;
		[field: SerializeField] public float maxValue { get; set; } = 1f;
		[field: SerializeField] public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (m_Value == v) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class ScrollRect : UIBehaviour
	{
		[field: SerializeField] public RectTransform content { get; set; }
	}
}
