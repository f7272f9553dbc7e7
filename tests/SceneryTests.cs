/*
 * Checks scene objects that move on their own each frame, the character's animator calls, colour
 * hex conversion and the I2 coroutine and callback helpers. Time is advanced by Engine.Run and
 * Engine.Frame, so each assertion is taken after a known amount of engine time.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class SceneryTests : GameTest
{
    static Transform Find(string name) => GameObject.Find(name).transform;

    [Fact]
    public void TheSkyTurnsByThePlayersAdSpeet()
    {
        Quaternion start = Find("Sky").localRotation;
        // At adSpeet 0 the sky holds still; at 1, a single frame turns it by 0.4 degrees about
        // both x and y.
        PlayerController.Instance.adSpeet = 0;
        Engine.Run(1f);
        Assert.Equal(start, Find("Sky").localRotation);
        PlayerController.Instance.adSpeet = 1;
        Engine.Frame();
        Quaternion turn = start * Quaternion.Euler(0.4f, 0.4f, 0);
        Assert.Equal(turn.x, Find("Sky").localRotation.x, 5);
        Assert.Equal(turn.y, Find("Sky").localRotation.y, 5);
    }

    [Fact]
    public void TheSphereTurnsBackwardsAboutX()
    {
        Quaternion before = Find("Sphere").rotation;
        Engine.Run(1f);
        // One second of turning moves the rotation's x component by the sine of -2.5 degrees, to
        // three decimals.
        Assert.Equal(System.Math.Sin(-2.5 * System.Math.PI / 180) , Find("Sphere").rotation.x - before.x, 3);
    }

    [Fact]
    public void TheJumpArcLandsOnPointB()
    {
        var jump = GameObject.Find("Jump").GetComponent<JumpArc>();
        Engine.Run(0.7f);
        // Mid-flight the object is more than one unit above pointB; by 1.7 seconds it sits exactly
        // on it.
        Assert.True(Find("Jump").position.y > jump.pointB.y + 1);
        Engine.Run(1f);
        Assert.Equal(jump.pointB, Find("Jump").position);

        // A target to the left and above is reached by the arc too, not on the first step.
        var left = new GameObject("Left").AddComponent<JumpArc>();
        left.pointB = new Vector3(-4, 1, 0);
        left.time = 1.5f;
        Engine.Frame();
        Assert.NotEqual(left.pointB, left.transform.position);
        Engine.Run(1.6f);
        Assert.Equal(left.pointB, left.transform.position);
    }

    [Fact]
    public void TheCharacterDiesAndJumps()
    {
        Click(GameManager.Instance.PlayerDie);
        // Model.told holds only the animator's latest call, so each assertion checks the newest
        // one.
        Assert.Equal("SetBool Death_b True", Model.told);
        SimplePepleA.Instance.SPJump();
        Assert.Equal("SetTrigger Jump_s", Model.told);
    }

    [Fact]
    public void ColourHexBothWays()
    {
        Color color = UI.HexToColor("FFFFFF32");
        // The last pair, 32 in hex, is 50, so alpha is 50/255; a three-digit string is rejected.
        Assert.Equal(50 / 255f, color.a);
        Assert.Equal("FFFFFF32", UIManager.ColorToHex(color));
        Assert.Throws<System.ArgumentOutOfRangeException>(() => UI.HexToColor("FFF"));
    }

    class Receiver : MonoBehaviour
    {
        public int calls;
        void Ping(Object sender) { calls++; }
    }

    static IEnumerator Count(int[] steps)
    {
        steps[0]++;
        yield return null;
        steps[0]++;
    }

    [Fact]
    public void TheI2Helpers()
    {
        int[] steps = { 0 };
        // Start runs the coroutine up to its first yield at once, and the next frame finishes it.
        I2.CoroutineManager.Start(Count(steps));
        Assert.Equal(1, steps[0]);
        Engine.Frame();
        Assert.Equal(2, steps[0]);
        Assert.Same(I2.Loc.CoroutineManager.pInstance, I2.Loc.CoroutineManager.pInstance);
        Assert.Equal("GoogleTranslation", I2.Loc.CoroutineManager.pInstance.name);

        var receiver = new GameObject("receiver").AddComponent<Receiver>();
        var callback = new I2.Loc.EventCallback { Target = receiver, MethodName = "Ping" };
        callback.Execute();
        Object.DestroyImmediate(receiver.gameObject);
        // Once the target is destroyed, Execute neither calls it nor throws, so the count stays at
        // 1.
        callback.Execute();
        Assert.Equal(1, receiver.calls);
    }
}
