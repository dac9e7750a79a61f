/*
 * Each frame, this object is placed 30 right and 30 down from the ball sprite, and the plus sprite
 * copies the ball's alpha at one depth above; SetBall must run first.
 */
using UnityEngine;

public class HWColorBallPlus : MonoBehaviour {

	private UISprite m_ball;
	private UISprite m_plus;

	public HWColorBallPlus() {}
	
	public void  SetBall (UISprite ball ,UISprite plus) {
		m_ball = ball;
		m_plus = plus;
	}
	
	// Update is called once per frame
	void Update () {
		transform.localPosition = m_ball.transform.localPosition + new Vector3(30, -30, 0);
		m_plus.alpha = m_ball.alpha;
        m_plus.depth = m_ball.depth + 1;
	}
}
