// Stand-in for the Prime31 plugins' namespace: abUnits and IaPlayerNet only name it in a using.
namespace Prime31
{
	internal class Placeholder { }
}
