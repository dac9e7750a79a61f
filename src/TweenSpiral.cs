/*
 * Starts a UITweener on a game object and records its current local position as `from`, together
 * with a target, a radius and k. The transform is fetched once and cached for later access.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Spiral")]
public class TweenSpiral : UITweener
{
	public Vector3 from;
    public Vector3 to;
    public float radius;
    public float k;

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
    }

    float spiral(Vector2 org, float radius)
    {
        return 0;
    }

	static public TweenSpiral Begin(GameObject go, float duration, Vector3 to, float radius, float k)
    {
        TweenSpiral comp = UITweener.Begin<TweenSpiral>(go, duration);
        // The start point is read through the cached transform at the moment Begin runs.
        comp.from = comp.position;
        comp.to = to;
        comp.radius = radius;
        comp.k = k;
        return comp;
    }
}
