/*
 * Evaluates a quadratic Bezier curve through a start point, a control point and an end point at a
 * normalized time.
 */
using UnityEngine;

public class BezierMovement
{
	public Vector3 startTransform;
	public Vector3 endTransform;
	public Vector3 middlePosition;

	public Vector3 StartTransform
	{
		get{ return startTransform;}
		set{ startTransform = value;}
	}
	public Vector3 EndTransform
	{
		get{ return endTransform;}
		set{ endTransform = value;}
	}
	public Vector3 MiddlePosition
	{
		get{ return middlePosition;}
		set{ middlePosition = value;}
	}

	public Vector3 GetPosition(float time)
	{
		// Times outside 0..1 return the origin, not an endpoint.
		if(time<0 || time>1)
			return Vector3.zero;

		return (1-time)*(1-time) * startTransform + 2 * (1 - time) * time * middlePosition + time * time * endTransform;
	}
}
