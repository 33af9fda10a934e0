// Stand-in of the Unity ARKit plug-in (UnityEngine.XR.iOS): AR is not supported here, so no frame is tracked and a hit test finds nothing.
using System.Collections.Generic;

namespace UnityEngine.XR.iOS
{
	public struct ARPoint
	{
		public double x;
		public double y;
	}

	public enum ARHitTestResultType : long
	{
		ARHitTestResultTypeExistingPlaneUsingExtent = 16,
	}

	public struct ARHitTestResult
	{
		public Matrix4x4 worldTransform;
	}

	public enum ARTrackingState
	{
		ARTrackingStateNotAvailable,
		ARTrackingStateNormal = 2,
	}

	public struct UnityARCamera
	{
		public ARTrackingState trackingState;
	}

	// ARKit matrices are right-handed: z (and the rotation's z, w) flip on the way into Unity.
	public static class UnityARMatrixOps
	{
		public static Vector3 GetPosition(Matrix4x4 matrix)
		{
			Vector3 p = matrix.MultiplyPoint(Vector3.zero);
			p.z = -p.z;
			return p;
		}

		public static Quaternion GetRotation(Matrix4x4 matrix)
		{
			Vector3 o = matrix.MultiplyPoint(Vector3.zero);
			Quaternion q = Quaternion.LookRotation(matrix.MultiplyPoint(Vector3.forward) - o, matrix.MultiplyPoint(Vector3.up) - o);
			q.z = -q.z;
			q.w = -q.w;
			return q;
		}
	}

	public class UnityARSessionNativeInterface
	{
		public delegate void ARFrameUpdate(UnityARCamera camera);
		public static event ARFrameUpdate ARFrameUpdatedEvent;

		static UnityARSessionNativeInterface session;

		public static UnityARSessionNativeInterface GetARSessionNativeInterface()
		{
			if (session == null) session = new UnityARSessionNativeInterface();
			return session;
		}

		public List<ARHitTestResult> HitTest(ARPoint point, ARHitTestResultType types) { return new List<ARHitTestResult>(); }
	}
}
