// Stand-in for Unity's UnityEngine.Assertions namespace: src only imports it and calls no Assert method.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
