// The scenes the code loads: one builder each, registered with the engine stand-in.
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterAll()
	{
		Engine.RegisterScene("DemoScene", () => { });
		Engine.RegisterScene("MainMenu", MainMenu);
		Engine.RegisterScene("Shop", Shop);
		Engine.RegisterScene("Cartes", Cartes);
		Engine.RegisterScene("prematch", Prematch);
		Engine.RegisterScene("SoloGame", SoloGame);
		Engine.RegisterScene("localMultiGame", LocalMultiGame);
		Engine.RegisterScene("restartintermediate", RestartIntermediate);
		Engine.RegisterScene("onlineMultiGame", OnlineMulti);
	}
}
