// Stand-in for Unity's UI (UnityEngine.UI): the state of texts, images, buttons, toggles, toggle
// groups and input fields, and their events. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		[SerializeField] string m_Text = string.Empty;
		public string text { get { return m_Text; } set { m_Text = value; } }
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		[SerializeField] string m_Text = string.Empty;
		public string text { get { return m_Text; } set { m_Text = value; } }
	}

	public class ToggleGroup : MonoBehaviour
	{
		public bool allowSwitchOff;
		internal readonly List<Toggle> toggles = new List<Toggle>();

		internal IEnumerable<Toggle> ActiveToggles()
		{
			return toggles.Where(t => t && t.gameObject.activeInHierarchy && t.isOn).ToList();
		}

		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (var t in ActiveToggles()) if (t != toggle) t.isOn = false;
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null) m_Group.toggles.Remove(this);
				m_Group = value;
				if (value == null) return;
				value.toggles.Add(this);
				if (m_IsOn && InActiveGroup()) value.NotifyToggleOn(this);
			}
		}

		/// <summary>
		/// Turning one on in a group turns the others off first; a group that allows no switching
		/// off keeps its last toggle on.
		/// </summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (InActiveGroup() && (m_IsOn || (!m_Group.ActiveToggles().Any() && !m_Group.allowSwitchOff)))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		bool InActiveGroup()
		{
			return m_Group != null && m_Group.gameObject.activeInHierarchy && gameObject.activeInHierarchy;
		}

		/// <summary>Keeps the group's list of members after a clone, as the scene's serializer does.</summary>
		void Awake()
		{
			if (m_Group != null && !m_Group.toggles.Contains(this)) m_Group.toggles.Add(this);
		}
	}
}
