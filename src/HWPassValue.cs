/*
 * Holds key/value pairs in a static singly linked list, so one part of the program can leave a
 * value for another to pick up. Setting a value adds the key or replaces its value, and a read by
 * default removes the entry it returns unless keep is true. The typed helpers box values on store
 * and cast them on read.
 */
using UnityEngine;

public static class HWPassValue  {

	static string_value m_head = null;

	class string_value{
		string m_key;
		object m_obj;
		string_value m_next;
		
		public string_value(string key, object obj)
		{
			m_key = key; m_obj = obj; m_next = null;
		}
		
		public string Key
		{ get{return m_key;} set{m_key=value;} }
		
		public object Obj
		{ get{return m_obj;} set{m_obj=value;} }
		
		public string_value Next
		{ get{return m_next;} set{m_next=value;} }
	};

	/// <summary>
	/// Walks the list, overwriting the matching node or appending a new one at the tail, so each
	/// key appears at most once.
	/// </summary>
	public static void SetKeyAndValue(string key, object obj)
	{
		if (m_head == null) {
			m_head = new string_value(key, obj);
			return ;
		}
		
		string_value temp = m_head;
		while (true) {
			if ( temp.Key.Equals(key))
			{
				temp.Obj = obj;
				return ;
			} 
			if( temp.Next == null)
			{
				temp.Next = new string_value(key, obj);
				return ;
			}
			temp = temp.Next;
		}
	}
	
	/// <summary>
	/// Unlinks the found node unless keep is true: the head by advancing m_head, any other node by
	/// pointing the previous node (iNext) past it. A missing key returns null.
	/// </summary>
	public static object GetValueWithKey(string key, bool keep=false)
	{
		if (m_head == null) {
			return null;
		}

		if (m_head.Key.Equals (key)) {
			object ret = m_head.Obj;
			if( !keep )
			{ m_head = m_head.Next; }
			return ret;
		}
		
		string_value i = m_head.Next;
		if( i == null)
		{ return null;}
		string_value iNext = m_head;
		while (true) {
			if (i.Key.Equals(key)) {
				if( !keep )
				{ iNext.Next = i.Next;}
				return i.Obj;
			}
			
			if (i.Next == null) {
				return null;
			}
			iNext = i;
			i = i.Next;
		}
	}
	
	public static bool HasKey(string key)
	{
		string_value now = m_head;
		while (now != null) {
			if (now.Key.Equals (key)) {
				return true;
			}
			now = now.Next;
		}
		return false;
	}

	public static void SetKeyAndBool(string key, bool num)
	{
		SetKeyAndValue (key, num);
	}
	/// <summary>
	/// A missing key yields null, and unboxing null or a value of another type throws, so check
	/// HasKey first and read with the type that was stored.
	/// </summary>
	public static bool GetBoolWithKey(string key, bool keep=false)
	{
		return (bool)GetValueWithKey(key, keep);
	}

	public static void SetKeyAndInt(string key, int num)
	{
		SetKeyAndValue (key, num);
	}
	
	public static int GetIntWithKey(string key, bool keep=false)
	{
		return (int)GetValueWithKey(key, keep);
	}
	
	public static void SetKeyAndFloat(string key, float num)
	{
		SetKeyAndValue (key, num);
	}
	public static float GetFloatWithKey(string key, bool keep=false)
	{
		return (float)GetValueWithKey(key, keep);
	}

	/// <summary>
	/// Removes the entry by reading it without keep and discarding the value.
	/// </summary>
	public static void ClearWithKey(string key)
	{
		GetValueWithKey (key, false);
	}

	/// <summary>
	/// Dropping the head releases the whole list at once.
	/// </summary>
	public static void ClearAll()
	{
		m_head = null;
	}
}
