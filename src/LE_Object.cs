using UnityEngine;

/// <summary>
/// Marks a placeable level object. Every placed instance is named as its prefab and remembers the
/// Resources path it was made from, so that the level can be saved and the object cloned.
/// </summary>
public class LE_Object : MonoBehaviour
{
	[SerializeField] private string m_iconPath = string.Empty;
	[SerializeField] private int m_maxInstancesInLevel = 0;
	[SerializeField] private bool m_isWithColorProperty = false;
	[SerializeField] private Color m_colorProperty = Color.white;
	[SerializeField] private string m_resourcePath = string.Empty;

	/// <summary>Resources path of the icon texture shown in the object selection.</summary>
	public string IconPath { get { return m_iconPath; } }

	/// <summary>How many instances a level may hold; 0 means no limit.</summary>
	public int MaxInstancesInLevel { get { return m_maxInstancesInLevel; } }

	/// <summary>Whether the user can change the colour of this object.</summary>
	public bool IsWithColorProperty { get { return m_isWithColorProperty; } }

	/// <summary>Resources path of the prefab this object was made from.</summary>
	public string ResourcePath
	{
		get { return m_resourcePath; }
		set { m_resourcePath = value; }
	}

	/// <summary>The object colour; setting it is a user edit and raises the level change event.</summary>
	public Color ColorProperty
	{
		get { return m_colorProperty; }
		set
		{
			ApplyColor(value);
			LE_EventInterface.LevelDataChanged(this);
		}
	}

	/// <summary>Sets the colour of all renderers without raising the change event (used by loading).</summary>
	public void ApplyColor(Color p_color)
	{
		m_colorProperty = p_color;
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].material.color = p_color;
		}
	}
}
