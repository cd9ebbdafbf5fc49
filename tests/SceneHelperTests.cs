using UnityEngine;
using Xunit;

// The scene helpers; the build-target rules run in both builds (.ci/run runs this class in
// the Android build too).
public class SceneHelperTests : GameTest
{
#if UNITY_ANDROID
    private const bool Android = true;
#else
    private const bool Android = false;
#endif

    [Fact]
    public void DontDestroyKeepsItsObjectAcrossALevelLoad()
    {
        SceneObject("Kept", null, typeof(DontDestroy));
        SceneObject("Other", null);
        Frames(1);
        Application.LoadLevel(2);
        Assert.NotNull(GameObject.Find("Kept"));
        Assert.Null(GameObject.Find("Other"));
    }

    [Fact]
    public void LookatTurnsToItsTargetEachFrame()
    {
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(5, 0, 0);
        GameObject looker = SceneObject("Looker", go => go.GetComponent<Lookat>().target = target.transform, typeof(Lookat));
        Frames(1);
        Assert.True(looker.transform.rotation * Vector3.forward == new Vector3(1, 0, 0));
        target.transform.position = new Vector3(0, 0, -5);
        Frames(1);
        Assert.True(looker.transform.rotation * Vector3.forward == new Vector3(0, 0, -1));
    }

    [Fact]
    public void ScreenMessageSizeSizesItsRectFromTheScreen()
    {
        Host.screenWidth = 1000;
        Host.screenHeight = 2000;
        GameObject message = SceneObject("Message", null, typeof(RectTransform), typeof(ScreenMessageSize));
        Frames(1);
        Assert.True(message.GetComponent<RectTransform>().sizeDelta == new Vector2(-400, -1000));
    }

    [Fact]
    public void BuildTargetRules()
    {
        GameObject ticked = SceneObject("Ticked", go => go.GetComponent<disableOnBuildTarget>().disableOnAndroid = true, typeof(disableOnBuildTarget));
        GameObject unticked = SceneObject("Unticked", null, typeof(disableOnBuildTarget));
        Frames(1);
        Assert.Equal(!Android, ticked.activeSelf);
        Assert.True(unticked.activeSelf);

        MusicManager.Instance.PlayMusicForGameId(1);
        Assert.Equal(Android, Log.Contains("[Device] IsMusicPlaying: False"));
    }
}
