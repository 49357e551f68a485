/*
 * Ordered list of elements, all drawn in insertion order with the same sound handler. Get returns
 * null for an out-of-range index instead of throwing.
 */
using System;
using System.Collections.Generic;

public class GUIMyContainer : GUIMyElementBase
{
	private List<GUIMyElementBase> m_elements = new List<GUIMyElementBase>();

	public GUIMyContainer()
	{
	}

	public void Add(GUIMyElementBase element)
	{
		m_elements.Add(element);
	}
	
	public void Add(IEnumerable<GUIMyElementBase> element)
	{
		m_elements.AddRange(element);
	}

	public void Remove(GUIMyElementBase element)
	{
		m_elements.Remove(element);
	}

	
	public GUIMyElementBase Get(int pIndex)
	{
		if(pIndex >= 0 && pIndex < m_elements.Count){
			return m_elements[pIndex];
		}else{
			return null;
		}
	}

	public int Count
	{
		get{ return m_elements.Count; }
	}

    public void Clear()
	{
		m_elements.Clear();
	}

	/// <summary>
	/// This returns the internal list itself, so changes made through it change what Draw iterates.
	/// </summary>
	public List<GUIMyElementBase> GetElements()
	{
		return m_elements;
	}

	public override void Draw(GUIMyISoundHandler pSound)
	{
		// Elements must not be added or removed during this loop, for example from a child's
		// callback, or the foreach throws.
		foreach(GUIMyElementBase element in m_elements){
			element.Draw(pSound);
		}
	}
}
