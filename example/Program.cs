using System;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds the scene's objects, runs frames and prints what the game's
/// scripts did.
/// </summary>
public static class Program
{
    const float FRAME = 1f / 30f;

    public static void Main(string[] args)
    {
        Debug.Log("== Effects");
        GameObject rotator = new GameObject("AutoRotate");
        rotator.AddComponent<CFX2_AutoRotate>();

        GameObject burst = new GameObject("AutoDestructShuriken");
        burst.AddComponent<CFX_AutoDestructShuriken>();
        ParticleSystem particles = burst.GetComponent<ParticleSystem>();
        particles.loop = false;
        particles.duration = 1f;
        particles.startLifetime = 0.5f;

        GameObject holder = new GameObject("AutodestructWhenNoChildren");
        holder.AddComponent<CFX_AutodestructWhenNoChildren>();
        GameObject child = new GameObject("Child");
        child.transform.parent = holder.transform;

        GameObject randomDir = new GameObject("RandomDir");
        randomDir.AddComponent<CFX_Demo_RandomDir>();

        GameObject mover = new GameObject("RandomDirectionTranslate");
        mover.AddComponent<CFX_Demo_RandomDirectionTranslate>().gravity = true;

        GameObject centre = new GameObject("RotationCentre");
        GameObject camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 5, -10);
        camera.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = centre.transform;

        Debug.Log("RandomDir euler angles " + randomDir.transform.eulerAngles);
        for (int second = 1; second <= 3; second++)
        {
            RunSeconds(1f);
            if (second == 2)
            {
                UnityEngine.Object.Destroy(child);
            }
            Debug.Log("t=" + second + "s AutoRotate euler " + rotator.transform.eulerAngles
                + ", AutoDestructShuriken " + State(burst)
                + ", AutodestructWhenNoChildren " + State(holder)
                + ", RandomDirectionTranslate at " + mover.transform.position
                + ", Camera at " + camera.transform.position + " euler " + camera.transform.eulerAngles);
        }
    }

    static string State(GameObject o)
    {
        if (o == null)
        {
            return "destroyed";
        }
        return o.activeSelf ? "alive" : "deactivated";
    }

    static void RunSeconds(float seconds)
    {
        for (float t = 0; t < seconds - 1e-4f; t += FRAME)
        {
            Host.RunFrame(FRAME);
        }
    }
}
