/*
 * Static entry points that start each timed animation by adding the matching component to a
 * GameObject and handing it target values, a duration and an optional callback. Most helpers first
 * remove an existing component of the same kind, so repeated calls replace rather than stack. The
 * move helpers remove any HWAnimationMoveBase, and ShakeNormal, ShakeKickBack and ShakeCross call
 * EndAnimation so the object is back at rest before the new shake records its position. Small
 * distance and angle-unit helpers sit at the end.
 */
using UnityEngine;

public static class HWAnimationTools{

	/// <summary>
	/// 【延迟指定时间，再调用含一个参数的回调函数】
	/// </summary>
	public static HWAniamtionDelayTimeToCall DelayTimeToCall( GameObject anyGameObject , float delayTime , VoidFuncPointer method )
	{
		// A delay this small runs the callback at once in the caller's frame and returns null, so
		// callers cannot count on getting a component back.
		if(delayTime<0.00000001f)//规定时间可忽略不计，一步走完
		{
			method();
			return null;
		}
		// Otherwise a new delay component is added on every call, so several delayed callbacks can
		// wait on one object.
		return anyGameObject.AddComponent<HWAniamtionDelayTimeToCall>().DelayTimeToCall(delayTime,method);
	}


	/// <summary>
	/// 【MOVE Speed UP】
	/// </summary>
	public static void MoveSpeedUp( GameObject obj , Vector3 endPositon , float duration , VoidFuncPointer method=null )
	{
		// Any component derived from HWAnimationMoveBase is removed, not only this type, though
		// GetComponent finds just the first one. A replaced HWAnimationSpeedUp or
		// HWAnimationSpeedDown never reaches the branch that runs its callback. DestroyImmediate
		// takes it off at once, where Destroy would leave it until the end of the frame.
		HWAnimationMoveBase moveComponent = obj.GetComponent<HWAnimationMoveBase>();
		if(moveComponent!=null)
			GameObject.DestroyImmediate(moveComponent);
		obj.AddComponent<HWAnimationSpeedUp>().StartAnimation(endPositon,duration,method);
	}

	/// <summary>
	/// 【MOVE Speed Down】
	/// </summary>
	public static void MoveSpeedDown( GameObject obj , Vector3 endPositon , float duration , VoidFuncPointer method=null )
	{
		// This uses the same replacement as MoveSpeedUp.
		HWAnimationMoveBase moveComponent = obj.GetComponent<HWAnimationMoveBase>();
		if(moveComponent!=null)
			GameObject.DestroyImmediate(moveComponent);
		obj.AddComponent<HWAnimationSpeedDown>().StartAnimation(endPositon,duration,method);
	}

	/// <summary>
	/// 【MOVE 开始中间快，开始终端慢，中间快】
	/// </summary>
	public static void MoveBeautiful( GameObject obj , Vector3 endPositon , float duration , VoidFuncPointer method=null )
	{
		// Example: going from (0,0) to (100,1) differs by 1 in y, so it takes the plain
		// accelerating move even though x changes by 100.
		Vector3 curPos = obj.transform.localPosition ;
		// A move no more than 2 away from the target in x or in y has no arc to follow and uses the
		// accelerating move.
		if ( Mathf.Abs(curPos.x - endPositon.x) <= 2 || Mathf.Abs(curPos.y - endPositon.y) <= 2 )
		{
			MoveSpeedUp(obj,endPositon,duration,method);
		}
		else
		{
			HWAnimationMoveBase moveComponent = obj.GetComponent<HWAnimationMoveBase>();
			if(moveComponent!=null)
				GameObject.DestroyImmediate(moveComponent);
			obj.AddComponent<HWAnimationMoveBeautiful>().StartAnimation(endPositon,duration,method);
		}
	}

	/// <summary>
	/// 【往上一跳】
	/// </summary>
	public static void UpOnce( GameObject obj , float height , float duration , VoidFuncPointer method=null )
	{
		// Only a component of this exact type is replaced, so an HWAnimationUpOnceAndScale already
		// running keeps going alongside it.
		HWAnimationUpOnce upOnceCom = obj.GetComponent<HWAnimationUpOnce>();
		if(upOnceCom!=null)
			GameObject.DestroyImmediate(upOnceCom);
		obj.AddComponent<HWAnimationUpOnce>().StartAnimation(height,duration,method);
	}

	/// <summary>
	/// 【往上一跳】
	/// </summary>
	public static void UpOnceAndScale( GameObject obj , float height , float duration , VoidFuncPointer method=null )
	{
		HWAnimationUpOnceAndScale upOnceAndScaleCom = obj.GetComponent<HWAnimationUpOnceAndScale>();
		if(upOnceAndScaleCom!=null)
			GameObject.DestroyImmediate(upOnceAndScaleCom);
		obj.AddComponent<HWAnimationUpOnceAndScale>().StartAnimation(height,duration,method);
	}

	/// <summary>
	/// 【UILabel数字跑动】
	/// </summary>
	public static void UILabelRunNumer( UILabel label , int startNumber , int endNumber , float duration , VoidFuncPointer method=null )
	{
		// The component is looked up on, and added to, the label's own GameObject, so through this
		// helper each label runs one count at a time.
		HWAnimationUILabeRunNumber com = label.GetComponent<HWAnimationUILabeRunNumber>();
		if(com!=null)
			GameObject.DestroyImmediate(com);
		label.gameObject.AddComponent<HWAnimationUILabeRunNumber>().StartAnimation(label,startNumber,endNumber,duration,method);
	}
	
	/// <summary>
	/// 【UISlider的key跑动】
	/// </summary>
	public static void UISliderRunProgress( UISlider slider , float startProgress , float endProgress , float duration , VoidFuncPointer method=null )
	{
		// This uses the same replace-then-start pattern on the slider's GameObject.
		HWAnimationUISliderRunProgress com = slider.GetComponent<HWAnimationUISliderRunProgress>();
		if(com!=null)
			GameObject.DestroyImmediate(com);
		slider.gameObject.AddComponent<HWAnimationUISliderRunProgress>().StartAnimation(slider,startProgress,endProgress,duration,method);
	}



	/// <summary>
	/// 【Scale Speed UP】
	/// </summary>
	public static void ScaleSpeedUp( GameObject obj , Vector3 endScale , float duration , VoidFuncPointer method=null )
	{
		// Only HWAnimationScaleSpeedUp is removed here, so an HWAnimationScaleSpeedDown on the
		// same object is left in place.
		HWAnimationScaleSpeedUp scaleComponent = obj.GetComponent<HWAnimationScaleSpeedUp>();
		if(scaleComponent!=null)
			GameObject.DestroyImmediate(scaleComponent);
		obj.AddComponent<HWAnimationScaleSpeedUp>().StartAnimation(endScale,duration,method);
	}

	/// <summary>
	/// 【Scale Speed Down】
	/// </summary>
	public static void ScaleSpeedDown( GameObject obj , Vector3 endScale , float duration , VoidFuncPointer method=null )
	{
		HWAnimationScaleSpeedDown scaleComponent = obj.GetComponent<HWAnimationScaleSpeedDown>();
		if(scaleComponent!=null)
			GameObject.DestroyImmediate(scaleComponent);
		obj.AddComponent<HWAnimationScaleSpeedDown>().StartAnimation(endScale,duration,method);
	}

	/// <summary>
	/// 【旋转Scale到指定位置】
	/// </summary>
	public static void RotateScaleReduceToPosition( GameObject obj , float maxR , float startDegrees , float totalDegrees , Vector3 position ,float duration , VoidFuncPointer method=null)
	{
		// Nothing is removed first, so calling this again while one is running adds a second
		// component to the object.
		obj.AddComponent<HWAnimationRotateScaleReduceToPosition>().StartAnimation(maxR,startDegrees,totalDegrees,position,duration,method);
	}

	/// <summary>
	/// 【旋转Scale到指定位置Speed UP】
	/// </summary>
	public static void RotateScaleReduceToPositionSpeedUp( GameObject obj , float maxR , float startDegrees , float totalDegrees , Vector3 position ,float duration , VoidFuncPointer method=null)
	{
		obj.AddComponent<HWAnimationRotateScaleReduceToPoistionSpeedUp>().StartAnimation(maxR,startDegrees,totalDegrees,position,duration,method);
	}

	/// <summary>
	/// 【洗牌动画】
	/// </summary>
	public static void ShakeNormal( GameObject obj , float maxR , float duration , VoidFuncPointer method=null )
	{
		// EndAnimation puts the object back at the position and scale the old shake recorded,
		// before the new shake reads them, so the new one centres on the true rest position. The
		// old shake's callback is not run.
		HWAnimationShakeNormal com = obj.GetComponent<HWAnimationShakeNormal>();
		if(com!=null)
		  com.EndAnimation();
		obj.AddComponent<HWAnimationShakeNormal>().StartAnimation(maxR,duration,method);
	}

	/// <summary>
	/// 【洗牌动画KickBack】
	/// </summary>
	public static void ShakeKickBack( GameObject obj , float maxR , float duration , VoidFuncPointer method=null )
	{
		HWAnimationShakeKickBack com = obj.GetComponent<HWAnimationShakeKickBack>();
		if(com!=null)
			com.EndAnimation();
		obj.AddComponent<HWAnimationShakeKickBack>().StartAnimation(maxR,duration,method);
	}

	/// <summary>
	/// 【Shake十字动画】
	/// </summary>
	public static void ShakeCross( GameObject obj , float maxR , float duration , VoidFuncPointer method=null )
	{
		HWAnimationShakeCross com = obj.GetComponent<HWAnimationShakeCross>();
		if(com!=null)
			com.EndAnimation();
		obj.AddComponent<HWAnimationShakeCross>().StartAnimation(maxR,duration,method);
	}

	/// <summary>
	/// 【Shake骰子动画】
	/// </summary>
	public static void ShakeDice( GameObject obj , float shakeR , int shakeCount , float duration , VoidFuncPointer method=null )
	{
		// There is no replacement here. Each call adds another HWAnimationShakeDice, which records
		// whatever position the object has at that moment.
		obj.AddComponent<HWAnimationShakeDice>().StartAnimation(shakeR,shakeCount,duration,method);
	}

	/// <summary>
	/// 【闪烁的白灯】
	/// </summary>
	public static void TwinklingWhiteLight( GameObject obj , Vector3 localZise , float duration , VoidFuncPointer method=null )
	{
		obj.AddComponent<HWAnimationWhiteLight>().StartAnimation(localZise,duration,method);
	}

	/// <summary>
	/// 【黄灯放大旋转】
	/// </summary>
	public static void YellowLightScaleLagerRotate( GameObject obj , float maxDgrees , Vector3 maxScale , float duration , VoidFuncPointer method=null )
	{
		// Like the other effect helpers down to MoveDrop, this adds a component without removing
		// an earlier one.
		obj.AddComponent<HWAniamtionYellowLightRotateLagerSpeedDown>().StartAnimation(maxDgrees,maxScale,duration,method);
	}

	/// <summary>
	/// 【粒子的动画效果】
	/// </summary>
	public static void StartSparkle( GameObject obj , Vector3 minScale , Vector3 maxScale , float duration , VoidFuncPointer method=null )
	{
		obj.AddComponent<HWAnimationStartSparkle>().StartAnimation(minScale,maxScale,duration,method);
	}

	/// <summary>
	///【掉落的物体的Update】
	/// </summary>
	public static void MoveDrop( GameObject obj , Vector3 endPositon , float duration , float maxMultiple = 50,VoidFuncPointer method=null )
	{
		obj.AddComponent<HWAnimationMoveDrop>().StartAnimation(endPositon,duration,maxMultiple,method);
	}

	/// <summary>
	/// 【开启Alpha渐变循环】
	/// </summary>
	public static void AlphaLoop(GameObject obj , float startAlpha , float endAlpha , float onceDuration)
	{
		// The earlier loop component is removed at once, so repeated calls through this helper
		// leave a single loop on the object.
		GameObject.DestroyImmediate(obj.GetComponent<HWAnimationAlphaLoop>());
		obj.AddComponent<HWAnimationAlphaLoop>().StartAlphaLoop(startAlpha,endAlpha,onceDuration);
	}

	/// <summary>
	/// 【结束Alpha渐变循环】
	/// </summary>
	public static void EndAlphaLoop(GameObject obj)
	{
		// This stops the loop by removing its component immediately, and no callback is involved.
		GameObject.DestroyImmediate(obj.GetComponent<HWAnimationAlphaLoop>());
	}


	/// <summary>
	/// 【float值切换渐变】
	/// </summary>
	public static unsafe void FloatValueChange( float* floatValue , float startValue , float endValue , float duration , VoidFuncPointer method=null)
	{
		// A null pointer is ignored. A bare float has no GameObject, so the changing component is
		// hosted on the object returned by SelriRexCamera.GetUIMainCamera().
		if(floatValue==null)
			return ;
		SelriRexCamera.GetUIMainCamera().gameObject.AddComponent<HWAnimationFloatChange>().StartValueChange(floatValue,startValue,endValue,duration,method);
	}

	/// <summary>
	/// 【开启UIPanel的Alpha单次渐变】
	/// </summary>
	public static void UIPanelAlphaChange(GameObject obj , float startAlpha , float endAlpha , float duration , VoidFuncPointer method=null)
	{
		GameObject.DestroyImmediate(obj.GetComponent<HWAnimationUIPanelAlphaChange>());
		obj.AddComponent<HWAnimationUIPanelAlphaChange>().StartAlphaChange(startAlpha,endAlpha,duration,method);
	}

	/// <summary>
	/// 【开启Alpha单次渐变】
	/// </summary>
	public static void AlphaChange(GameObject obj , float startAlpha , float endAlpha , float duration , VoidFuncPointer method=null)
	{
		GameObject.DestroyImmediate(obj.GetComponent<HWAnimationAlphaChange>());
		obj.AddComponent<HWAnimationAlphaChange>().StartAlphaChange(startAlpha,endAlpha,duration,method);
	}

	/// <summary>
	/// 【开启Alpha渐变循环次数】
	/// </summary>
	public static void AlphaLoopWithTimes(GameObject obj , float startAlpha , float endAlpha , float onceDuration, int count ,VoidFuncPointer method = null)
	{
		// As with AlphaLoop, the old component goes first, and the count and callback are passed
		// through.
		GameObject.DestroyImmediate(obj.GetComponent<HWAnimationAlphaLoopWithTimes>());
		obj.AddComponent<HWAnimationAlphaLoopWithTimes>().StartAlphaLoop(startAlpha,endAlpha,onceDuration,count,method);
	}
	
	/// <summary>
	/// 【结束Alpha渐变循环次数】
	/// </summary>
	public static void EndAlphaLoopWithTimes(GameObject obj)
	{
		GameObject.DestroyImmediate(obj.GetComponent<HWAnimationAlphaLoopWithTimes>());
	}


    /// <summary>
    /// 【开启UILabel的Alpha渐变循环切换字符】
    /// </summary>
    public static void UILabelAlphaLoopAndSwichString(GameObject obj, float startAlpha, float endAlpha, float onceDuration, string str1, string str2, Color col1, Color col2)
    {
        // This uses the same replace-then-start pattern as AlphaLoop, with the two strings and
        // colours passed through.
        GameObject.DestroyImmediate(obj.GetComponent<HWAnimationUILabelAlphaLoopSwichString>());
        obj.AddComponent<HWAnimationUILabelAlphaLoopSwichString>().StartAlphaLoopAndSwichString(startAlpha, endAlpha, onceDuration, str1, str2, col1, col2);
    }
    /// <summary>
    /// 【结束Alpha渐变循环切换字符】
    /// </summary>
    public static void UILabelEndAlphaLoopAndSwichString(GameObject obj)
    {
        GameObject.DestroyImmediate(obj.GetComponent<HWAnimationUILabelAlphaLoopSwichString>());
    }

	/// <summary>
	/// 计算两点之间直线的距离
	/// </summary>
	public static float DistanceBetweenTwoPosition( Vector3 positionA , Vector3 positionB )
	{
		// Straight-line distance over all three axes. (0,0,0) to (3,4,0) gives 5.
		return Mathf.Sqrt((positionB.x-positionA.x)*(positionB.x-positionA.x) +
		                  (positionB.y-positionA.y)*(positionB.y-positionA.y) + 
		                  (positionB.z-positionA.z)*(positionB.z-positionA.z) );
	}

	/// <summary>
	/// 角度换算到弧度
	/// </summary>
	public static float DegreesToRadian( float degrees )
	{
		// 180 degrees gives π, and 90 gives π/2.
		return Mathf.PI*degrees/180f;
	}
	
	/// <summary>
	/// 弧度换算到角度
	/// </summary>
	public static float RadianToDegrees( float radian )
	{
		// π gives 180, and π/2 gives 90.
		return 180f*radian/Mathf.PI;
	}
}
