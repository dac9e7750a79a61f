/*
 * Moves a transform's localPosition along a cubic Bezier curve from `from` to `to`, bent by two
 * control points. It runs as a UITweener whose OnUpdate receives the tween factor. Begin starts
 * the tween from the object's current local position.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Bezier")]
public class TweenBezier : UITweener
{
	public Vector3 from;
    public Vector3 to;
    public Vector3 controlPoint_1;
    public Vector3 controlPoint_2;

    Transform mTrans;

	public Transform cachedTransform
	{
		get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
	}

	public Vector3 position
	{
        get { return cachedTransform.localPosition; }
        set { cachedTransform.localPosition = value; }
	}

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float xA = this.from.x;
        float xB = this.controlPoint_1.x;
        float xC = this.controlPoint_2.x;
        float xD = this.to.x;

        float yA = this.from.y;
        float yB = this.controlPoint_1.y;
        float yC = this.controlPoint_2.y;
        float yD = this.to.y;

        float zA = this.from.z;
        float zB = this.controlPoint_1.z;
        float zC = this.controlPoint_2.z;
        float zD = this.to.z;

        // Each axis is evaluated separately with the same factor, and the three results together
        // give the 3D point on the curve.
        float x = bezierat(xA, xB, xC, xD, factor);
        float y = bezierat(yA, yB, yC, yD, factor);
        float z = bezierat(zA, zB, zC, zD, factor);


        cachedTransform.localPosition = new Vector3(x, y, z);
    }

    /// <summary>
    /// Bernstein form. At t = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125, so a=0, b=0, c=10,
    /// d=10 gives 3.75 + 1.25 = 5. At t = 0 it returns a, and at t = 1 it returns d.
    /// </summary>
    float bezierat(float a, float b, float c, float d, float t)  
    {  
        return (Mathf.Pow(1 - t, 3) * a +  
                3 * t * (Mathf.Pow(1 - t, 2)) * b +  
                3 * Mathf.Pow(t, 2) * (1 - t) * c +  
                Mathf.Pow(t, 3) * d );  
    }

	static public TweenBezier Begin(GameObject go, float duration, Vector3 to, Vector3 controlPoint_1, Vector3 controlPoint_2)
    {
        TweenBezier comp = UITweener.Begin<TweenBezier>(go, duration);
        comp.from = comp.position;
        comp.to = to;
        comp.controlPoint_1 = controlPoint_1;
        comp.controlPoint_2 = controlPoint_2;
        return comp;
    }
}
