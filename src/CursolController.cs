/*
 * Keeps a cursor index between m_min and m_max. Stepping past an end wraps when m_isLoop is set
 * and clamps otherwise.
 */
using UnityEngine;

[System.Serializable]
public class CursolController
{
	public int m_min;
	public int m_max;
	public int m_index;
	public bool m_isLoop;

	public CursolController( int in_min, int in_max, bool in_isLoop )
	{
		m_min = in_min;
		m_max = in_max;
		m_index = m_min;
		m_isLoop = in_isLoop;
	}
	
	/// <summary>
	/// An in_index of -1 resets to m_min; any other value is stored unchecked.
	/// </summary>
	public void setData(int in_min, int in_max, bool in_isLoop, int in_index = -1 )
	{
		m_min = in_min;
		m_max = in_max;
		if( in_index == -1){
			m_index = m_min;
		}else{
			m_index = in_index;
		}
		m_isLoop = in_isLoop;
	}
	
	public int Index
	{
		get
		{
			return m_index;
		}
		set
		{
			// Out-of-range values reset to m_min rather than clamping.
			if( value < m_min || value > m_max )
			{
				m_index = m_min;
			}
			else
			{
				m_index = value;
			}
		}
	}
	
	public void advanceCursol()
	{
		m_index++;
		if(isOverCheck()){
			if(m_isLoop){
				Index = m_min;
			}else{
				Index = m_max;
			}
		}
	}
	
	public void prevCursol()
	{
		m_index--;
		if(isOverCheck()){
			if(m_isLoop){
				Index = m_max;
			}else{
				Index = m_min;
			}
		}
	}
	
	private bool isOverCheck()
	{
		// Reaching m_max already counts as over. With min 0, max 3 and looping, advancing from 2
		// gives 0, so 3 is reached only by stepping back from 0.
		if( m_index >= m_max )
		{
			return true;
		}
		else if( m_index < m_min )
		{
			return true;
		}
		return false;
	}
}
