// Stand-in for Unity's UnityEngine.SceneManagement: loading a scene at the end of the frame through
// the builder the host registered for its name.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
	}
}
