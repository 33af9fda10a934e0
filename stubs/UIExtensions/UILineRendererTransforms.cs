// Stand-in of Unity UI Extensions: UILineRendererTransforms (a UI line through transforms; nothing is drawn, the points are held).
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
	public class UILineRendererTransforms : MaskableGraphic
	{
		public List<Transform> transforms = new List<Transform>();

		public void SetupSimpleLine(Transform from, Transform to)
		{
			transforms = new List<Transform> { from, to };
			SetVerticesDirty();
		}
	}
}
