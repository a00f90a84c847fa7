// Stand-in for the AdTapsy ad SDK: a session start is logged with its app id; no ad is ever shown.
public static class AdTapsy
{
    public static void StartSessionAndroid(string appId) => UnityEngine.Engine.Log("ad session started: " + appId);
}
