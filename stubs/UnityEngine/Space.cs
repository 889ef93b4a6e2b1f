// Plain stand-in for the Unity engine (no Unity here): Space, the frame a Transform movement is given in.
namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}
}
