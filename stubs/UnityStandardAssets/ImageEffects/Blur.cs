// Stand-in for UnityStandardAssets.ImageEffects.Blur (Unity is not available here): an image effect that draws nothing.
namespace UnityStandardAssets.ImageEffects
{
	public class Blur : UnityEngine.MonoBehaviour
	{
	}
}
