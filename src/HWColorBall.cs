/*
 * Drives one draggable ball on a grid board. A press lifts the ball and leaves a translucent copy
 * in its slot. Each drag frame maps the touch point to a grid cell and swaps this ball with the
 * balls it passes, and a release or timeout drops it onto its current slot. Each swap exchanges
 * entries in the board's shared sprite array and the two balls' row, column and stored x/y, then
 * animates the displaced ball and the copy along Bezier paths. The first swap of a drag starts two
 * System.Timers timers, whose callbacks run on pool threads and only set flags that Update acts
 * on.
 */
using System;
using UnityEngine;
using System.Timers;

public class HWColorBall : MonoBehaviour {

	/// <summary>
	/// While true, swaps start no timers and laying down skips notifying the board; the two static
	/// methods below set and clear it for every ball at once.
	/// </summary>
	private static bool freeseTimeSkill = false;
	/// <summary>
	/// Shared by every ball; while false, OnPress ignores presses and releases and myOnDrag stops
	/// tracking.
	/// </summary>
	public static bool canTouch = true;
	/// <summary>
	/// Milliseconds after the first swap before the drag is forced down; the bar timer fires 2000
	/// ms earlier, so 4000 shows the bar at 2000 ms.
	/// </summary>
	public static float moveTime = 4000.0f;
	public static float initMoveTime = 4000.0f;
	
	/// <summary>
	/// Its integer value forms the copy's sprite name in OnPress.
	/// </summary>
	private ElementProperty _ballType;
	/// <summary>
	/// Grid indexes into the board's ball arrays; _switchPosition exchanges them between the two
	/// balls it swaps.
	/// </summary>
	private int _row;
    private int _col;
	/// <summary>
	/// Home position of the slot. changePosition overwrites _x and _y only when its flag is true,
	/// so dragging moves the transform while the home stays put.
	/// </summary>
	private float _x;
	private float _y;
	private int _removeId;
	private bool _isVaild = true;
	private HWColorBallBoard _board = null;
	/// <summary>
	/// Timeout timer made in _startTime and dropped by theout or _layDownBall.
	/// </summary>
	private System.Timers.Timer timer = null;
	private System.Timers.Timer barTimer = null;
	private int _horizontalCount;
	private bool _horizontalFlag;
	private int _verticalCount;
	private bool _verticalFlag;
	/// <summary>
	/// Per-ball lock held by _layDownBall and by the swap body.
	/// </summary>
	private System.Object _lock = new System.Object();

	/// <summary>
	/// Scale captured before the press enlarges the ball, restored on lay-down.
	/// </summary>
	private Vector3 _defaultScale;
	/// <summary>
	/// Translucent copy left at the slot. It is created on the first press and reused afterwards,
	/// and during swaps it tweens to the slot this ball will land in.
	/// </summary>
	private UISprite _tempSprite;

	/// <summary>
	/// Set by any swap, so lay-down notifies the board only when something moved.
	/// </summary>
	private bool _hasMoved = false;
	/// <summary>
	/// True from a press until lay-down; drag tracking and the bar wait on it.
	/// </summary>
	private bool _actived = false;
	/// <summary>
	/// Written by the timer thread in theout and consumed once by Update.
	/// </summary>
	private bool _invokeForTimeout = false;
	// 是否已经开始倒计时,如果已经开始倒计时则无论拨动几个球,也只有一个倒计时可以执行
	private bool _timeStarting = false;
	// 时间进度条
	private bool _timeBarShowing = false;
	// 计算帧数，进度条用
	private int _frameCount = 0;

	private float _normalCheck = 2.0f;

	private AudioClip _sfxMoveBall         = null;
	private AudioClip _sfxMoveBallTimeout  = null;

	private Vector3 _originTouch;

	/// <summary>
	/// Reloads both clips every time the component is enabled.
	/// </summary>
	private void OnEnable()
	{
		_sfxMoveBall         = Resources.Load ("Sounds/拨动珠子声") as AudioClip;
		_sfxMoveBallTimeout  = Resources.Load ("Sounds/拨动超时") as AudioClip;
	}

	public void setBoard( HWColorBallBoard board ) {
		_board = board;
	}

	public void setRemoveId( int removeId ) {
		_removeId = removeId;
	}

	public int getRemoveId() {
		return _removeId;
	}

	public void setBallType( ElementProperty ballType ) {
		_ballType = ballType;
	}
	
	public ElementProperty getBallType() {
		return _ballType;
	}

	public void setRow( int row ) {
		_row = row;
	}

	public int getRow() {
		return _row;
	}

	public void setCol( int col ) {
		_col = col;
	}

	public int getCol() {
		return _col;
	}

	public void setX( float x ) {
		_x = x;
	}

	public float getX() {
		return _x;
	}

	public void setY( float y ) {
		_y = y;
	}

	public float getY() {
		return _y;
	}

	public bool isVaild {
		get { return _isVaild; }
		set { _isVaild = value; }
	}

	public UISprite tempSprite {
		get { return _tempSprite; }
		set { _tempSprite = value; }
	}

	public int horizontalCount {
		get { return _horizontalCount; }
		set { _horizontalCount = value; }
	}

	public bool horizontalFlag {
		get { return _horizontalFlag; }
		set { _horizontalFlag = value; }
	}

	public int verticalCount {
		get { return _verticalCount; }
		set { _verticalCount = value; }
	}

	public bool verticalFlag {
		get { return _verticalFlag; }
		set { _verticalFlag = value; }
	}

	public static void notifyFreeseTimeSkill() {
		freeseTimeSkill = true;
	}

	public static void stopFreeseTimeSkill() {
		freeseTimeSkill = false;
	}

	/// <summary>
	/// Runs each frame. A pending timeout is handled first and returns, so no drag step follows the
	/// forced lay-down. Otherwise the frame advances the bar if it is due and then runs the drag
	/// step.
	/// </summary>
	void Update() {
		if( _invokeForTimeout ) {
			_invokeForTimeout = false;
			HWTools.PlaySound( _sfxMoveBallTimeout, false );
			_layDownBall();
			return;
		} else {
			UISlider slider = null;
			if( _timeBarShowing ) {
				// First bar frame: the panel is still inactive, so it is shown, placed over this
				// ball and filled. If the ball was already laid down, the frame returns without
				// showing it.
				if( !_board.timePanel.gameObject.active ) {
					if( !_actived )
						return;

					_showTimeBar();
					_board.timePanel.transform.parent = _board.gameObject.transform;
					// Places the panel above the ball by half the ball's height plus 15 units.
					_board.timePanel.transform.localPosition = transform.localPosition + new Vector3( 0, transform.localScale.y/2 + 15, 0 );

					slider = _board.timePanel.GetComponentInChildren<UISlider>();
					slider.sliderValue = 1.0f;
					_frameCount = 1;
				} else {
					_board.timePanel.transform.parent = _board.gameObject.transform;
					_board.timePanel.transform.localPosition = transform.localPosition + new Vector3( 0, transform.localScale.y/2 + 15, -201 );
					
					slider = _board.timePanel.GetComponentInChildren<UISlider>();
					// The slider drains 1/120 per frame, so it is 0.5 after 60 frames and empty at
					// 120; at 60 frames per second that is the 2000 ms gap between the two timers.
					slider.sliderValue = 1.0f - _frameCount / 120.0f;
					_frameCount ++;
				}
			}
		}

		myOnDrag();
	}
	
	/// <summary>
	/// Moves the transform to (x, y) and keeps z. With effective true, the point also becomes the
	/// home that lay-down and swaps read back.
	/// </summary>
	public void changePosition( float x, float y, bool effective ) {
		if( effective ) {
			_x = x;
			_y = y;
		}
		Vector3 position = transform.localPosition;
		position.x = x;
		position.y = y;
        transform.localPosition = position;
	}
	
	/// <summary>
	/// NGUI press callback: a press lifts the ball and a release lays it down. Both return early
	/// while touch or board play is disabled.
	/// </summary>
	private void OnPress( bool isPressed ) {
		if( !canTouch ) {
			return;
		}
        if (!_board.canPlay)
        {
            return;
        }
		if( isPressed ) {
			UnityEngine.Debug.Log("选中球:" + _row + "," + _col);

            // Clears the shared outside flag and seeds the previous touch, so the first drag frame
            // measures movement from the press point.
            m_BallHasOutSide = false;
            m_PrevTouchPosition = SelriRexCamera.GetUITouchPosition();

            _actived = true;
			// The copy is built only once per ball; later presses just re-tint and move it.
			if( _tempSprite == null ) {
				_tempSprite = (UISprite)UnityEngine.Object.Instantiate(_board.pureColorBall);
				_tempSprite.spriteName = "ball_" + (int)_ballType;
				_tempSprite.MakePixelPerfect();
				_tempSprite.transform.parent = _board.transform;
				_tempSprite.transform.localScale = new Vector3( 106, 106, 1 );
			}
			_tempSprite.color = new Color( 1, 1, 1, 0.3f );
			_tempSprite.transform.localPosition = transform.localPosition;
			// Depth order while held: copy 12 under the lifted ball 13. Lay-down returns them to
			// 10 and 11.
			_tempSprite.depth = 12;

			Vector3 touchPosition = SelriRexCamera.GetUITouchPosition();
			_originTouch = touchPosition;

			UISprite sprite = gameObject.GetComponent<UISprite>();
			sprite.depth = 13;
			
			// Lifts the ball a third of ballEdgeLen above the finger without changing its home.
			changePosition( touchPosition.x, touchPosition.y + HWConstant.ballEdgeLen/3, false );

			// Captured before the 1.1 enlargement so lay-down can restore it.
			_defaultScale = transform.localScale;
			transform.localScale = new Vector3( transform.localScale.x * 1.1f, transform.localScale.y * 1.1f, transform.localScale.z );
			sprite.alpha = 0.7f;
		} else {
			if( _tempSprite == null ) {
				return;
			}

			if( !_actived )
				return;

			// Drops any pending timeout so the next Update does not play the timeout sound for a
			// drag already released.
			_invokeForTimeout = false;
			_layDownBall();
		}
	}
	
	/// <summary>
	/// Returns the ball to its stored home, which swaps may have moved, then resets the drag and
	/// timer state and restores depths. The shared bar panel is hidden before the guards, so even a
	/// call for an inactive ball hides it.
	/// </summary>
	public void _layDownBall() {
		lock( _lock ) {
			_hideTimeBar();
			if( _tempSprite == null ) {
				return;
			}

			if( !_actived ) {
				return;
			}

			// Cleared first so a second call in the same drag, such as a release right after a
			// timeout, stops at the guard above.
			_actived = false;

			_timeStarting = false;
			_timeBarShowing = false;

			_hideTimeBar();
			transform.localScale = _defaultScale;
			changePosition( _x, _y, true );

			// The board is notified at most once per drag, and only when a swap happened outside
			// the freeze.
			if( _hasMoved && !freeseTimeSkill ) {
				_board.notifyBoardPlay();
				_hasMoved = false;
			}

			// Stopping both timers keeps one started in this drag from flagging a later drag.
			if( timer != null ) {
				timer.Stop();
				timer = null;
			}

			if( barTimer != null ) {
				barTimer.Stop ();
				barTimer = null;
			}

			UISprite sprite = gameObject.GetComponent<UISprite>();
			sprite.depth = 11;
			sprite.alpha = 1.0f;
			// The copy is kept but made fully transparent.
			_tempSprite.color = new Color( 1, 1, 1, 0 );
			_tempSprite.depth = 10;

			_hideTimeBar();
		}
	}

	/// <summary>
	/// Per-frame drag step. The ball follows the finger, and the step ends if the touch did not
	/// move since the last frame. Otherwise TouchTargetBall yields one ball or an ordered run of
	/// balls. Each swap moves this ball one cell along the run and shifts the passed ball back into
	/// the cell behind it.
	/// </summary>
	private void myOnDrag() {
        if (!canTouch || !_actived || _tempSprite == null)
        {
            return;
        }

        Vector3 touchPosition = SelriRexCamera.GetUITouchPosition();
        Vector3 move = touchPosition - m_PrevTouchPosition;
        m_PrevTouchPosition = touchPosition;

        changePosition(touchPosition.x, touchPosition.y + HWConstant.ballEdgeLen / 3, false);

        if (move.x == 0 && move.y == 0)
        {
            return;
        }

        HWColorBall singleBall = null;
        HWColorBall[] multiBalls = null;
        TouchTargetBall(touchPosition, move, ref singleBall, ref multiBalls);

        if (singleBall != null)
        {
            Debug.Log("交换单球:" + singleBall.getRow() + "," + singleBall.getCol());
            _switchPosition(this, singleBall);
            return;
        }

        if (multiBalls != null)
        {
            for (int i = 0, iMax = multiBalls.Length; i < iMax; i++)
            {
                Debug.Log("交换多球:" + multiBalls[i].getRow() + "," + multiBalls[i].getCol());
                _switchPosition(this, multiBalls[i]);
            }
        }
    }

    double _lengthFromP2P(Vector3 p1, Vector3 p2) {
		return Mathf.Sqrt( Mathf.Pow( p2.x - p1.x, 2 ) + Mathf.Pow( p2.y - p1.y, 2 ) );
	}

	/// <summary>
	/// Maps a board-local point to the ball in the 105-unit cell containing it, or null outside the
	/// board rectangle. Example: (0, -300) gives 180 / 105 = row 1 and 315 / 105 = col 3. Edge
	/// points are clamped: y = 45 gives 525 / 105 = 5, clamped to row 4.
	/// </summary>
	private HWColorBall BallAtPosition( Vector3 position ) {
		float y = position.y;
		float x = position.x;
		if( x < -315 || x > 315 || y < -480 || y > 45 ) {
			return null;
		}
		// Here xl is the vertical offset and gives the row; yl is the horizontal offset and gives
		// the column.
		float xl = y - -480.0f; //颜色球可以移动到的纵向范围
		float yl = x - -315.0f; //颜色球可以移动到的横向范围
		int row = (int)xl / 105;
		int col = (int)yl / 105;
		if( row < 0 )
			row = 0;
		if( row > 4 )
			row = 4;
		if( col < 0 )
			col = 0;
		if( col > 5 )
			col = 5;
		return HWColorBallBoard.Shared.getBalls()[row][col].GetComponent<HWColorBall>();
	}

    /// <summary>
    /// Last frame's touch point, so move is a per-frame delta.
    /// </summary>
    private Vector3 m_PrevTouchPosition = Vector3.zero;

	/// <summary>
	/// Chooses what the drag should swap with, through the ref outputs. Outside the board it sets
	/// the shared flag and picks nothing. On re-entry it picks the touched cell's ball. The own
	/// cell picks nothing. Two or more cells away it builds a run of balls, and an adjacent cell
	/// picks its ball only if the tests below pass.
	/// </summary>
	private void TouchTargetBall( Vector3 touchPosition, Vector3 move , ref HWColorBall singleBall, ref HWColorBall[] multiBalls ) {
		float touchY = touchPosition.y;
		float touchX = touchPosition.x;
		if( touchX < -315 || touchX > 315 || touchY < -480 || touchY > 45 ) {
			m_BallHasOutSide = true;
			singleBall = null;
			return;
		}
		float xl = touchY - -480.0f; //颜色球可以移动到的纵向范围
		float yl = touchX - -315.0f; //颜色球可以移动到的横向范围
		int row = (int)xl / 105;
		int col = (int)yl / 105;
		if( row < 0 )
			row = 0;
		if( row > 4 )
			row = 4;
		if( col < 0 )
			col = 0;
		if( col > 5 )
			col = 5;
		
		// After leaving the board, the touched cell's ball is returned with no distance check, so
		// it may be several cells away.
		if( m_BallHasOutSide ) {
			m_BallHasOutSide = false;
			singleBall = HWColorBallBoard.Shared.getBalls()[row][col].GetComponent<HWColorBall>();
			if( singleBall == this )
				singleBall = null;
			return;
		}
		singleBall = HWColorBallBoard.Shared.getBalls()[row][col].GetComponent<HWColorBall>();
		if (singleBall == this) {
			singleBall = null;
			return;
		}

		singleBall = null;
		// Distances in cells from this ball's current row and column.
		int xCha = Mathf.Abs(row - _row);//按球的个数算插值
		int yCha = Mathf.Abs(col - _col);//按球的个数算插值
		// Example: ball at (2,1), touch in (2,4) gives xCha 0 and yCha 3, so the run is (2,2),
		// (2,3), (2,4).
		if( xCha > 1 ||  yCha > 1 ) {
			//开始多球触发
			UnityEngine.Debug.Log("触发多球");
			UISprite[][] balls = HWColorBallBoard.Shared.getBalls();
			if( xCha == 0 ) {
				//在相同的一行里
				multiBalls = new HWColorBall[yCha];
				// Dividing the difference by its own absolute value gives a step of +1 or -1.
				int orientation = (col - _col) / yCha;
				for( int i = 0; i < yCha; i++) {
					multiBalls[ i ] = balls[ _row ][ _col + orientation * ( i + 1 ) ].GetComponent<HWColorBall>();
				}
			} else if( yCha == 0 ) {
				//在相同的一列里
				multiBalls = new HWColorBall[xCha];
				int orientation = (row - _row) / xCha;
				for( int i = 0; i < xCha; i++) {
					multiBalls[ i ] = balls[ _row + orientation * ( i + 1 ) ][ _col ].GetComponent<HWColorBall>();
				}
			} else if( xCha == yCha ) {
				//在45度角线上
				multiBalls = new HWColorBall[yCha];
				// Equal row and column distances step both indexes together, one diagonal cell at
				// a time.
				int rOrientation = (row - _row) / xCha;
				int cOrientation = (col - _col) / yCha;
				for( int i = 0; i < yCha; i++ ) {
					multiBalls[ i ] = balls[ _row + rOrientation * ( i + 1 ) ][ _col + cOrientation * ( i + 1 ) ].GetComponent<HWColorBall>();
				}
			} else {
				//不在45度角线上
                int max = 0;
                // Centre of this ball's cell: -315 plus half of 105 gives -262.5, and likewise
                // -427.5 for y.
                Vector3 originPosition = new Vector3(-262.5f + _col * 105, -427.5f + _row * 105, 0);

                Debug.Log("originPosition:" + originPosition);
                Vector3 direction = touchPosition - originPosition;
                Vector3 orientated = Vector3.zero;
                // The direction is scaled so the axis with the larger cell distance moves one unit
                // per unit, so each 105 step advances one cell on that axis. Example: origin (0,0)
                // at (-262.5, -427.5) and touch (-150, -180) in cell (2,1) give direction (112.5,
                // 247.5) / 247.5; the first step lands in (1,0), and the last entry is the touched
                // cell.
                if (xCha > yCha)
                {
                    max = xCha;
                    orientated = direction / Mathf.Abs(direction.y);
                }
                else
                {
                    max = yCha;
                    orientated = direction / Mathf.Abs(direction.x);
                }
                multiBalls = new HWColorBall[max];
				for( int i = 0; i < max - 1; i++ ) {
					multiBalls[ i ] = BallAtPosition( originPosition + orientated * ( ( i + 1 ) * 105 ) );
				}
                multiBalls[max - 1] = BallAtPosition(touchPosition);
            }
		} else {
			// Centre of the adjacent target cell.
			float adjust_x = -262.5f + col * 105;
			float adjust_y = -427.5f + row * 105;
			float difference_x = Mathf.Abs(adjust_x - touchX);
			float difference_y = Mathf.Abs(adjust_y - touchY);

			float moveWidth = Mathf.Abs(move.x);
			float moveHeight = Mathf.Abs(move.y);

            // An adjacent swap is taken when the neighbour is diagonal (both distances 1), or this
            // frame's move is mostly along one axis, or the touch lies within 10 units of the
            // cell's centre line on either axis, or within 35 of its centre. Example: move (10, 2)
            // gives 8 / 12 ≈ 0.67 > 0.6. Failing all four, nothing is swapped this frame and the
            // next frame tries again.
            if (( xCha + yCha > 1 )
                || Mathf.Abs((moveWidth - moveHeight) / (moveWidth + moveHeight)) > 0.6f
                || difference_x < 10 || difference_y < 10
                || Mathf.Sqrt(difference_x * difference_x + difference_y * difference_y) < 35)
            {
				singleBall = HWColorBallBoard.Shared.getBalls()[row][col].GetComponent<HWColorBall>();
			}
		}
	}
	
	/**
	 * 交换两个Sprite　对象的位置
	 */
	private void _switchPosition( HWColorBall main, HWColorBall slave, bool needAnim = true ) {
		// Every call here passes this ball as main, so the lock is the held ball's own.
		lock( _lock ) {
			_hasMoved = true;

			// Only the first swap of a drag starts the timers.
			if( !_timeStarting && !freeseTimeSkill ) {
				_timeStarting = true;
				_startTime();
			}
			
			UISprite sprite = slave.gameObject.GetComponent<UISprite>();
			sprite.depth = 12;
			// Snaps the slave to its home before its path is computed.
			slave.changePosition( slave.getX(), slave.getY(), false );

			// The slave ends at main's home, the slot the held ball is leaving.
			Vector3 mainEndPosition = new Vector3( main.getX(), main.getY(), slave.transform.localPosition.z );
			Vector3 mainBezierStart = new Vector3( 0, 0, 0 );
			Vector3 mainBezierEnd = new Vector3( 0, 0, 0 );
			Vector3 slaveBezierStart = new Vector3( 0, 0, 0 );
			Vector3 slaveEndPosition = new Vector3( 0, 0, 0 );
			//取贝塞尔运动起点与终点的点
			if( needAnim ) {
				// Diagonal swap: both paths pass the one-third and two-thirds points, pushed 2/3
				// of ballEdgeLen to opposite sides so they do not cross. The branch depends on
				// whether the lifted ball is farther from the slave in x or in y.
				if( main.getX() != slave.getX() && main.getY() != slave.getY() ) {
					//45度移动
					float length_x = slave.getX() - main.getX();//x长度
					float length_y = slave.getY() - main.getY();//y长度
					float offset_x = ( length_x < 0 ? -1 : 1 ) * HWConstant.ballEdgeLen * 2 / 3;
					float offset_y = ( length_y < 0 ? -1 : 1 ) * HWConstant.ballEdgeLen * 2 / 3;
					//判断运动方向
					if( Mathf.Abs( slave.getX() - main.transform.localPosition.x ) >= Mathf.Abs( slave.getY() - main.transform.localPosition.y ) ) {
						//判断是否x移动，则主球身体是倾斜的
						mainBezierStart = new Vector3( main.getX() + ( length_x / 3 ) + offset_x, 
						                              main.getY() + ( length_y / 3 ) - offset_y, 
						                              slave.transform.localPosition.z );
						mainBezierEnd = new Vector3( main.getX() + ( length_x * 2 / 3 ) + offset_x, 
						                            main.getY() + ( length_y * 2 / 3 ) - offset_y, 
						                            slave.transform.localPosition.z );
						slaveBezierStart = new Vector3( main.getX() + ( length_x * 2 / 3 ) - offset_x, 
						                               main.getY() + ( length_y * 2/ 3 ) + offset_y, 
						                               slave.transform.localPosition.z );
						slaveEndPosition = new Vector3( main.getX() + ( length_x / 3 ) - offset_x, 
						                               main.getY() + ( length_y / 3 ) + offset_y, 
						                               slave.transform.localPosition.z );
					} else {
						//y移动，则主球竖着身体是倾斜的
						mainBezierStart = new Vector3( main.getX() + ( length_x / 3 ) - offset_x, 
						                              main.getY() + ( length_y / 3 ) + offset_y, 
						                              slave.transform.localPosition.z );
						mainBezierEnd = new Vector3( main.getX() + ( length_x * 2 / 3 ) - offset_x, 
						                            main.getY() + ( length_y * 2 / 3 ) + offset_y, 
						                            slave.transform.localPosition.z );
						slaveBezierStart = new Vector3( main.getX() + ( length_x * 2 / 3 ) + offset_x, 
						                               main.getY() + ( length_y * 2/ 3 ) - offset_y, 
						                               slave.transform.localPosition.z );
						slaveEndPosition = new Vector3( main.getX() + ( length_x / 3 ) + offset_x, 
						                               main.getY() + ( length_y / 3 ) - offset_y, 
						                               slave.transform.localPosition.z );
					}
				} else if( main.getX() != slave.getX() ) {
					//横向移动
					if( main.transform.localPosition.y >= slave.getY() ) {
						//主球在slave球的上方
						mainBezierStart = new Vector3( main.getX() + ( slave.getX() - main.getX() ) / 3, 
						                              slave.getY() - ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                              slave.transform.localPosition.z );
						mainBezierEnd = new Vector3( main.getX() + ( slave.getX() - main.getX() ) * 2 / 3, 
						                           slave.getY() - ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                           slave.transform.localPosition.z );
						slaveBezierStart = new Vector3( main.getX() + ( slave.getX() - main.getX() ) * 2 / 3, 
						                               slave.getY() + ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                               slave.transform.localPosition.z );
						slaveEndPosition = new Vector3( main.getX() + ( slave.getX() - main.getX() ) / 3, 
						                               slave.getY() + ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                               slave.transform.localPosition.z );
					} else {
						//主球在slave球的下方
						mainBezierStart = new Vector3( main.getX() + ( slave.getX() - main.getX() ) / 3, 
						                              slave.getY() + ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                              slave.transform.localPosition.z );
						mainBezierEnd = new Vector3( main.getX() + ( slave.getX() - main.getX() ) * 2 / 3, 
						                            slave.getY() + ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                            slave.transform.localPosition.z );
						slaveBezierStart = new Vector3( main.getX() + ( slave.getX() - main.getX() ) * 2 / 3, 
						                               slave.getY() - ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                               slave.transform.localPosition.z );
						slaveEndPosition = new Vector3( main.getX() + ( slave.getX() - main.getX() ) / 3, 
						                               slave.getY() - ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                               slave.transform.localPosition.z );
					}
				} else if( main.getY() != slave.getY() ) {
					//纵向移动
					if( main.transform.localPosition.x <= slave.getX() ) {
						//主球在slave球的左方
						mainBezierStart = new Vector3( main.getX() + ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                              main.getY() + ( slave.getY() - main.getY() ) / 3, 
						                              slave.transform.localPosition.z );
						mainBezierEnd = new Vector3( main.getX() + ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                            main.getY() + ( slave.getY() - main.getY() ) * 2 / 3, 
						                            slave.transform.localPosition.z );
						slaveBezierStart = new Vector3( main.getX() - ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                               main.getY() + ( slave.getY() - main.getY() ) * 2 / 3, 
						                               slave.transform.localPosition.z );
						slaveEndPosition = new Vector3( main.getX() - ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                               main.getY() + ( slave.getY() - main.getY() ) / 3, 
						                               slave.transform.localPosition.z );
					} else {
						//主球在slave球的右方
						mainBezierStart = new Vector3( main.getX() - ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                              main.getY() + ( slave.getY() - main.getY() ) / 3, 
						                              slave.transform.localPosition.z );
						mainBezierEnd = new Vector3( main.getX() - ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                            main.getY() + ( slave.getY() - main.getY() ) * 2 / 3, 
						                            slave.transform.localPosition.z );
						slaveBezierStart = new Vector3( main.getX() + ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                               main.getY() + ( slave.getY() - main.getY() ) * 2 / 3, 
						                               slave.transform.localPosition.z );
						slaveEndPosition = new Vector3( main.getX() + ( HWConstant.ballEdgeLen * 2 / 3 ), 
						                               main.getY() + ( slave.getY() - main.getY() ) / 3, 
						                               slave.transform.localPosition.z );
					}
				} else {
					//计算错误的话，返回不处理
					return;
				}
			}

			// 先交换Ball对象
			UISprite[][] ballSprites = _getBalls();
			// Array entries are swapped first, using the rows and columns read before they are
			// exchanged below.
			UISprite tempBallSprite = ballSprites[main.getRow()][main.getCol()];
			ballSprites[main.getRow()][main.getCol()] = ballSprites[slave.getRow()][slave.getCol()];
			ballSprites[slave.getRow()][slave.getCol()] = tempBallSprite;

            // 交换HWColorBall
			Vector3 tempPosition = new Vector3(slave.getX(), slave.getY(), 0);
			slave.setX(main.getX());
			slave.setY(main.getY());
			int tempRow = main.getRow();
			int tempCol = main.getCol();
			main.setX(tempPosition.x);
			main.setY(tempPosition.y);
			main.setRow(slave.getRow());
			main.setCol(slave.getCol());
			slave.setRow(tempRow);
			slave.setCol(tempCol);

			if( needAnim ) {
				// The slave tweens to main's old slot and calls resetDepth when done. The copy
				// tweens to the slave's old slot, which is now main's home, marking where the held
				// ball will land.
				HWTransform.transformBezier( slave.gameObject, HWConstant.switchBallDuration, mainEndPosition, mainBezierStart, mainBezierEnd, UITweener.Style.Once, UITweener.Method.Linear, "resetDepth", slave.gameObject );
				HWTransform.transformBezier( _tempSprite.gameObject, HWConstant.switchBallDuration, new Vector3(tempPosition.x, tempPosition.y, slave.transform.localPosition.z), slaveBezierStart, slaveEndPosition, UITweener.Style.Once, UITweener.Method.Linear, null, null );
			} else {
				// Without animation both objects jump straight to their end points.
				slave.transform.localPosition = mainEndPosition;
				_tempSprite.transform.localPosition = new Vector3( tempPosition.x, tempPosition.y, slave.transform.localPosition.z );
            }
		}

		// The sound plays once per completed swap, outside the lock.
		HWTools.PlaySound (_sfxMoveBall, false);
	}
	
	/// <summary>
	/// Tween callback that returns a swapped ball from depth 12 to its resting 11.
	/// </summary>
	public void resetDepth() {
		UISprite sprite = gameObject.GetComponent<UISprite>();
		sprite.depth = 11;
	}

	private UISprite[][] _getBalls() {
		return HWColorBallBoard.Shared.getBalls();
	}

	private void _showTimeBar() {
		NGUITools.SetActive( _board.timePanel.gameObject, true );
	}

	private void _hideTimeBar() {
		NGUITools.SetActive( _board.timePanel.gameObject, false );
	}

	// Specify what happens when the Elapsed event is raised.
	public void theout( System.Object source, ElapsedEventArgs e ) {
		// Runs on a pool thread; it only drops the reference and raises the flag that Update
		// handles on its next frame.
		UnityEngine.Debug.Log("time out");
		timer = null;
		_invokeForTimeout = true;
	}

	public void theout2( System.Object source, ElapsedEventArgs e ) {
		// Bar timer callback; the flag makes Update show and drain the panel.
		UnityEngine.Debug.Log("time out");
		barTimer = null;
		_timeBarShowing = true;
	}

	/// <summary>
	/// Two one-shot timers: the timeout at moveTime and the bar at moveTime - 2000 ms.
	/// </summary>
	private void _startTime () {
		timer = new System.Timers.Timer( moveTime );
		timer.Elapsed += new ElapsedEventHandler( theout );
		timer.AutoReset = false;
		timer.Enabled = true;

		barTimer = new System.Timers.Timer( moveTime - 2000f );
		barTimer.Elapsed += new ElapsedEventHandler( theout2 );
		barTimer.AutoReset = false;
		barTimer.Enabled = true;
	}

	/// <summary>
	/// Static, so shared by all balls. It is set when the touch leaves the board and makes the next
	/// in-board frame swap straight with the touched cell's ball.
	/// </summary>
	private static bool m_BallHasOutSide = false;

    /// <summary>
    /// Setting true adds the overlay once, and setting false destroys it; reading reports whether
    /// one exists.
    /// </summary>
    public bool HasPlus
    {
        get
        {
            return m_plus != null;
        }
        set
        {
            if (value)
            {
                AddPlus();
            }
            else
            {
                DestroyPlus();
            }
        }
    }
    private UISprite m_plus = null;

	void Start () {

	}

    /// <summary>
    /// Builds a sibling sprite under the ball's parent with the ball's layer and atlas, one depth
    /// above the ball, and hands the ball and overlay to an attached HWColorBallPlus.
    /// </summary>
    private void AddPlus()
    {
        if (null == m_plus)
        {
            var go = new GameObject();
            m_plus = go.AddComponent<UISprite>();
            m_plus.gameObject.layer = gameObject.layer;
            m_plus.transform.parent = transform.parent;
            UISprite ball = GetComponent<UISprite>();
            if (null == ball)
            {
                Debug.LogError(string.Empty);
            }
            m_plus.atlas = ball.atlas;
            m_plus.depth = ball.depth + 1;
            m_plus.spriteName = "icon_plus";
            m_plus.MakePixelPerfect();
            m_plus.gameObject.AddComponent<HWColorBallPlus>().SetBall(ball, m_plus);
        }
    }

    private void DestroyPlus()
    {
        if (null != m_plus)
        {
            // Nulling the field makes HasPlus read false afterwards.
            UnityEngine.Object.Destroy(m_plus.gameObject);
            m_plus = null;
        }
    }

    /// <summary>
    /// The overlay is a sibling, not a child, so it has to be destroyed explicitly along with the
    /// ball.
    /// </summary>
    void OnDestroy()
    {
        DestroyPlus();
    }
}
