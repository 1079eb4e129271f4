using UnityEngine;

/// <summary>
/// Camera over the skill slot's reel: while the roulette runs it scrolls down the reel and wraps
/// every m_reelLength; stopping snaps it onto the nearest cell.
/// </summary>
public class SkillSlotCamera : MonoBehaviour
{
	public float m_speed = 1200f;
	public float m_cellHeight = 100f;
	public float m_reelLength = 1000f;

	private bool m_isRolling = false;
	private float m_offset = 0f;
	private Vector3 m_basePos;

	void Awake()
	{
		m_basePos = transform.localPosition;
	}

	void Update()
	{
		if( !m_isRolling ) {
			return;
		}
		m_offset = Mathf.Repeat( m_offset + m_speed * Time.deltaTime, m_reelLength );
		transform.localPosition = m_basePos - new Vector3( 0f, m_offset, 0f );
	}

	public void startRoulette()
	{
		m_isRolling = true;
	}

	public void stopRoulette()
	{
		m_isRolling = false;
		m_offset = Mathf.Repeat( Mathf.Round( m_offset / m_cellHeight ) * m_cellHeight, m_reelLength );
		transform.localPosition = m_basePos - new Vector3( 0f, m_offset, 0f );
	}
}
