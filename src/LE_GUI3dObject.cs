using UnityEngine;

/// <summary>
/// The object tool: places objects dragged from the object selection into the level, selects
/// objects by clicking them and moves (on the horizontal plane), rotates (around the up axis) or
/// scales the selected object by dragging, as ObjectEditMode says. It also focuses, clones and
/// deletes the selection. Every edit raises the level change event.
/// </summary>
public class LE_GUI3dObject : LE_GUI3dBase
{
	private const float ROTATE_DEGREES_PER_PIXEL = 0.5f;
	private const float SCALE_PER_PIXEL = 0.01f;
	private const float MIN_SCALE_STEP = 0.5f;

	private LE_Object m_selectedObject = null;
	private bool m_isEditing = false;
	private float m_grabHeight;
	private Vector3 m_grabOffset;
	private bool m_isDragging = false;
	private bool m_isDropPlaceable = false;

	/// <summary>How dragging the selected object edits it; NO_EDIT disables editing.</summary>
	public LE_EObjectEditMode ObjectEditMode { get; set; }

	/// <summary>The selected object, null if none.</summary>
	public LE_Object SelectedObject
	{
		get { return m_selectedObject; }
	}

	public override LE_EEditMode ActiveEditMode
	{
		get { return LE_EEditMode.OBJECT; }
	}

	public override void SetCursorPosition(Vector3 p_cursorScreenCoords)
	{
		Vector3 last = m_cursorScreenCoords;
		base.SetCursorPosition(p_cursorScreenCoords);
		if (!m_isEditing || m_selectedObject == null || p_cursorScreenCoords == last)
		{
			return;
		}
		Transform t = m_selectedObject.transform;
		switch (ObjectEditMode)
		{
			case LE_EObjectEditMode.MOVE:
				Ray ray = GetCursorRay();
				float distance = Mathf.Abs(ray.direction.y) > 0.0001f ? (m_grabHeight - ray.origin.y) / ray.direction.y : -1f;
				if (distance <= 0f)
				{
					return;
				}
				t.position = ray.origin + ray.direction * distance + m_grabOffset;
				break;
			case LE_EObjectEditMode.ROTATE:
				t.Rotate(Vector3.up, (p_cursorScreenCoords.x - last.x) * ROTATE_DEGREES_PER_PIXEL, Space.World);
				break;
			case LE_EObjectEditMode.SCALE:
				t.localScale *= Mathf.Max(MIN_SCALE_STEP, 1f + (p_cursorScreenCoords.y - last.y) * SCALE_PER_PIXEL);
				break;
			default:
				return;
		}
		LE_EventInterface.LevelDataChanged(this);
	}

	public override void SetIsCursorAction(bool p_isCursorAction)
	{
		base.SetIsCursorAction(p_isCursorAction);
		m_isEditing = false;
		if (!p_isCursorAction || !IsInteractable)
		{
			return;
		}
		// a click selects the object under the cursor (or nothing) and starts editing it
		RaycastHit hit;
		m_selectedObject = Physics.Raycast(GetCursorRay(), out hit) ? hit.collider.GetComponentInParent<LE_Object>() : null;
		if (m_selectedObject != null)
		{
			m_isEditing = ObjectEditMode != LE_EObjectEditMode.NO_EDIT;
			m_grabHeight = hit.point.y;
			m_grabOffset = m_selectedObject.transform.position - hit.point;
		}
	}

	/// <summary>
	/// Called every frame with the drag source of the shown object selection. While the icon is
	/// dragged, its text tells why the object cannot be placed; when it is dropped over the level,
	/// the object is placed where the cursor hits the level and becomes selected.
	/// </summary>
	public void SetDraggableObject(GUIMyDraggableIconWithText p_icon, LE_Object p_prefab, string p_resourcePath)
	{
		if (p_icon == null || p_prefab == null)
		{
			return;
		}
		RaycastHit hit = new RaycastHit();
		bool isHit = IsInteractable && Physics.Raycast(GetCursorRay(), out hit);
		if (p_icon.IsDrag)
		{
			m_isDragging = true;
			bool isPlaceable = IsObjectPlaceable(p_prefab, p_prefab.name);
			string message = isPlaceable ? string.Empty : "Only " + p_prefab.MaxInstancesInLevel + " '" + p_prefab.name + "' allowed in a level!";
			if (isHit && LE_EventInterface.OnObjectDragged != null)
			{
				LE_ObjectDragEvent dragEvent = new LE_ObjectDragEvent(p_prefab, p_resourcePath, hit.point, isPlaceable, message);
				LE_EventInterface.OnObjectDragged(this, dragEvent);
				isPlaceable = dragEvent.IsObjectPlaceable;
				message = dragEvent.Message;
			}
			m_isDropPlaceable = isPlaceable;
			p_icon.text = isPlaceable ? string.Empty : message;
		}
		else if (m_isDragging)
		{
			m_isDragging = false;
			p_icon.text = string.Empty;
			if (m_isDropPlaceable && isHit)
			{
				AddObject(p_resourcePath, hit.point, p_prefab.transform.rotation, p_prefab.transform.localScale, p_prefab.ColorProperty);
			}
		}
	}

	/// <summary>Whether another object named p_name may be added, as p_object's instance limit says.</summary>
	public bool IsObjectPlaceable(LE_Object p_object, string p_name)
	{
		if (p_object == null || p_object.MaxInstancesInLevel <= 0)
		{
			return p_object != null;
		}
		int count = 0;
		foreach (LE_Object levelObject in FindObjectsOfType<LE_Object>())
		{
			if (levelObject.name == p_name)
			{
				count++;
			}
		}
		return count < p_object.MaxInstancesInLevel;
	}

	/// <summary>Makes a loaded object selectable: it gets a collider if it has none.</summary>
	public void ProcessNewObject(LE_Object p_object)
	{
		if (p_object.GetComponentInChildren<Collider>() == null)
		{
			p_object.gameObject.AddComponent<BoxCollider>();
		}
	}

	/// <summary>Moves the camera so that it looks at the selected object from close by.</summary>
	public void Focus()
	{
		if (m_selectedObject != null)
		{
			Transform cam = Camera.main.transform;
			Vector3 target = m_selectedObject.transform.position;
			cam.position = target - cam.forward * (10f + 5f * m_selectedObject.transform.lossyScale.magnitude);
			cam.LookAt(target);
		}
	}

	/// <summary>Places a copy of the selected object next to it and selects the copy.</summary>
	public void CloneObject()
	{
		if (m_selectedObject != null && IsObjectPlaceable(m_selectedObject, m_selectedObject.name))
		{
			Transform t = m_selectedObject.transform;
			AddObject(m_selectedObject.ResourcePath, t.position + Vector3.right * Mathf.Max(1f, t.lossyScale.x), t.rotation, t.localScale, m_selectedObject.ColorProperty);
		}
	}

	/// <summary>Destroys the selected object.</summary>
	public void Delete()
	{
		if (m_selectedObject != null)
		{
			Destroy(m_selectedObject.gameObject);
			RemoveSelection();
			LE_EventInterface.LevelDataChanged(this);
		}
	}

	/// <summary>Clears the selection.</summary>
	public void RemoveSelection()
	{
		m_selectedObject = null;
		m_isEditing = false;
	}

	private void AddObject(string p_resourcePath, Vector3 p_position, Quaternion p_rotation, Vector3 p_scale, Color p_color)
	{
		LE_Object newObject = LE_SaveLoad.InstantiateObject(p_resourcePath, p_position, p_rotation, p_scale);
		if (newObject != null)
		{
			if (newObject.IsWithColorProperty)
			{
				newObject.ApplyColor(p_color);
			}
			ProcessNewObject(newObject);
			m_selectedObject = newObject;
			if (LE_EventInterface.OnObjectPlaced != null)
			{
				LE_EventInterface.OnObjectPlaced(this, new LE_ObjectPlacedEvent(newObject));
			}
			LE_EventInterface.LevelDataChanged(newObject);
		}
	}
}
