// Stand-in for the Spine runtime's Unity package (Spine.Unity): a small replacement; it only tells which animation plays.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public string AnimationName;
	}
}
