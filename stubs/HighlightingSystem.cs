// Stand-in for the HighlightingSystem renderer effect: a plain stand-in that draws nothing; on/off is its enabled.
namespace HighlightingSystem
{
	public class Highlighter : UnityEngine.MonoBehaviour { }
}
