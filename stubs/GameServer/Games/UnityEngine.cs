// Stand-in for the Unity engine's namespace in the server: SLWHStruct.cs (linked) names it in a using it does not need.
namespace UnityEngine
{
}
