// The start: creates what the first scene holds, registers the "Hall" scene and runs the player loop
// (options: --data DIR, --commands FILE; see README).
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        AndroidDevice.Install();
        Host.RegisterScene("Loader", () =>
        {
            new GameObject("NetZServer").AddComponent<NetZServer>();
            new GameObject("NetWServer").AddComponent<NetWServer>();
            new GameObject("FamilyServer").AddComponent<FamilyServer>();
            new GameObject("NetController").AddComponent<NetController>();
            new GameObject("JavaManager").AddComponent<JavaManager>();
            new GameObject("JJGameSDKCallBack").AddComponent<JJGameSDKCallBack>();
            new GameObject("Loading").AddComponent<Loading>();
            new GameObject("LoaderScene").AddComponent<LoaderScene>();
        });
        Host.RegisterScene("Hall", () => new GameObject("HallManager").AddComponent<HallManager>());
        Host.Run(args, "Loader");
    }
}
