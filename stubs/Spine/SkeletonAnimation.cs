// Stand-in for the Spine runtime's SkeletonAnimation: it draws nothing and keeps the name of the
// animation that is set, and the time scale.
namespace Spine
{
	public class AnimationState
	{
		public string Current { get; private set; }

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Current = animationName;
		}

		public void ClearTracks()
		{
			Current = null;
		}
	}

	public class Skeleton
	{
		public void SetToSetupPose()
		{
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : UnityEngine.MonoBehaviour
	{
		public float timeScale = 1f;
		public AnimationState state = new AnimationState();
		public Skeleton skeleton = new Skeleton();
	}
}
