/*
 * Pairs a one-argument delegate with a stored argument so the call can be made later; Run fires it
 * at most once, because it clears the delegate afterwards.
 */
using UnityEngine;

public class CallBack {

	public CallBack(FunctionPointerVoid_Object function,object parameter)
	{
		m_function = function;
		m_parameter = parameter;
	}

	public CallBack(FunctionPointerVoid_Object function)
	{
		m_function = function;
	}

	public object Parameter
	{
		get
		{
			return m_parameter;
		}
		
		set
		{
			m_parameter = value;
		}
	}

	/// <summary>
	/// A second Run, or a Run on a callback built with a null delegate, does nothing.
	/// </summary>
	public void Run()
	{
		if(m_function != null)
		{
			m_function(m_parameter);
			//因为参数是用引用的
			m_function = null;
		}
	}

	FunctionPointerVoid_Object m_function;
	
	object m_parameter;
}
