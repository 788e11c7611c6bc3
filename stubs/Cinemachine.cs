// Stand-in for the Cinemachine Unity package: a small replacement with the members src/ calls. It moves no camera.
using UnityEngine;

namespace Cinemachine
{
	public struct LensSettings { public float OrthographicSize; }
	public class CinemachineVirtualCamera : MonoBehaviour
	{
		public LensSettings m_Lens;
		public T GetCinemachineComponent<T>() where T : Component => GetComponent<T>();
	}
	public class CinemachineFramingTransposer : MonoBehaviour { public float m_XDamping, m_YDamping; }
	public class CinemachineBrain : MonoBehaviour { }
}
