/*
 * Attaches each effect script to a bare GameObject, advances time with RunSeconds or RunFrame, and
 * checks the resulting transform, activity or lifetime.
 */
using UnityEngine;
using Xunit;

public class EffectTests : SceneTest
{
    [Fact]
    public void AutoRotateTurnsBySpeedPerSecond()
    {
        GameObject o = new GameObject("spinner");
        o.AddComponent<CFX2_AutoRotate>();
        RunSeconds(1f);
        // One second gives 40 degrees about y, so the default speed is 40 degrees per second.
        Assert.Equal(40f, o.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void AutoDestructDestroysOnceParticlesAreDeadButWaitsForChildSystems()
    {
        GameObject o = new GameObject("burst");
        o.AddComponent<CFX_AutoDestructShuriken>();
        // The script supplies the ParticleSystem that GetComponent returns here, so no system is
        // added by hand.
        ParticleSystem system = o.GetComponent<ParticleSystem>();
        system.loop = false;
        system.duration = 0.5f;
        system.startLifetime = 0.5f;
        GameObject child = new GameObject("sparks");
        child.transform.parent = o.transform;
        ParticleSystem childSystem = child.AddComponent<ParticleSystem>();
        childSystem.loop = false;
        childSystem.duration = 2f;
        childSystem.startLifetime = 0.5f;

        // The parent's own particles are dead after 0.5 + 0.5 s, but the child system runs for 2 s
        // plus 0.5 s lifetime, so the object still stands at 2 s and is gone by 3 s.
        RunSeconds(2f);
        Assert.True(o);
        RunSeconds(1f);
        // Unity's == treats a destroyed object as null.
        Assert.True(o == null);
    }

    [Fact]
    public void AutoDestructOnlyDeactivatesWhenAsked()
    {
        GameObject o = new GameObject("burst");
        CFX_AutoDestructShuriken script = o.AddComponent<CFX_AutoDestructShuriken>();
        script.OnlyDeactivate = true;
        o.GetComponent<ParticleSystem>().loop = false;
        o.GetComponent<ParticleSystem>().duration = 0.2f;
        o.GetComponent<ParticleSystem>().startLifetime = 0.2f;
        GameObject child = new GameObject("trail");
        child.transform.parent = o.transform;

        RunSeconds(1f);
        Assert.True(o);
        // The children are switched off as well, since activeSelf is false on the child itself.
        Assert.False(o.activeSelf);
        Assert.False(child.activeSelf);
    }

    [Fact]
    public void NoChildrenDestroysOnlyWhenTheLastChildIsGone()
    {
        GameObject o = new GameObject("holder");
        o.AddComponent<CFX_AutodestructWhenNoChildren>();
        GameObject child = new GameObject("child");
        child.transform.parent = o.transform;
        RunSeconds(0.3f);
        Assert.True(o);

        Object.Destroy(child);
        // Two frames: the child's Destroy completes at the end of the first, and the holder finds
        // no children on the next.
        Host.RunFrame(0.1f);
        Host.RunFrame(0.1f);
        Assert.True(o == null);
    }

    [Fact]
    public void RandomDirTurnsOnlyTheYawByDefault()
    {
        GameObject o = new GameObject("random");
        o.AddComponent<CFX_Demo_RandomDir>();
        Vector3 e = o.transform.eulerAngles;
        Assert.Equal(0f, e.x, 3);
        Assert.Equal(0f, e.z, 3);
        Assert.InRange(e.y, 0f, 360f);
    }

    [Fact]
    public void RandomDirectionTranslateMovesAlongItsDirectionWithGravity()
    {
        GameObject o = new GameObject("mover");
        CFX_Demo_RandomDirectionTranslate script = o.AddComponent<CFX_Demo_RandomDirectionTranslate>();
        script.axis = Vector3.zero;
        script.baseDir = new Vector3(1, 0, 0);
        script.gravity = true;
        RunSeconds(1f);
        // After one second the object has moved 30 along baseDir and fallen 9.81 with gravity on.
        Assert.Equal(30f, o.transform.position.x, 2);
        Assert.Equal(-9.81f, o.transform.position.y, 2);
    }

    [Fact]
    public void RotateCameraOrbitsTheCentreWhileRotating()
    {
        GameObject centre = new GameObject("centre");
        GameObject camera = new GameObject("camera");
        camera.transform.position = new Vector3(10, 0, 0);
        CFX_Demo_RotateCamera orbit = camera.AddComponent<CFX_Demo_RotateCamera>();
        orbit.rotationCenter = centre.transform;
        CFX_Demo_RotateCamera.rotating = true;

        RunSeconds(3f);
        // A quarter turn in 3 s, 30 degrees per second, takes the camera from 10 on x to -10 on z
        // around the centre.
        Assert.Equal(0f, camera.transform.position.x, 2);
        Assert.Equal(-10f, camera.transform.position.z, 2);

        // rotating is static, so it stops every orbiting camera; while it is false the camera
        // stays where it is.
        CFX_Demo_RotateCamera.rotating = false;
        RunSeconds(1f);
        CFX_Demo_RotateCamera.rotating = true;
        Assert.Equal(-10f, camera.transform.position.z, 2);
    }
}
