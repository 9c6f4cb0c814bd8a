// Stand-in for Unity's Application (level loading), written for this project: the host's SceneBuilder builds each level.
namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";

		// Deferred to the end of the frame when called during a frame; immediate otherwise.
		public static void LoadLevel(int index)
		{
			if (Host.inFrame) Host.pendingLevel = index;
			else Host.LoadLevel(index);
		}

		public static bool CanStreamedLevelBeLoaded(int levelIndex) => levelIndex >= 0 && levelIndex < Host.LevelCount;
	}
}
