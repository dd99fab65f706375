/*
 * Static helpers for finding or ensuring objects and components and for comparing rotations.
 * GetSafeComponent and SecureGameObjectFind only log when nothing is found and still hand back
 * null, so their callers must check the result. ForceGameObject and ForceComponent create whatever
 * is missing instead, and ChangeActiveState does nothing when given a null object. Rotations are
 * compared one axis at a time, with the same tolerance on each axis.
 */
using UnityEngine;

public static class UtilityFunctions
{
    /// <summary>Logs an error when the object has no T.</summary>
    public static T GetSafeComponent<T>(GameObject obj) where T : Component
    {
        T component = obj.GetComponent<T>();
        if (component == null)
        {
            Debug.LogError("Expected to find component of type " + typeof(T) + " but found none on " + obj.name);
        }
        return component;
    }

    /// <summary>Logs an error when no active object has that name.</summary>
    public static GameObject SecureGameObjectFind(string name)
    {
        GameObject obj = GameObject.Find(name);
        if (obj == null)
        {
            Debug.LogError("Expected to find GameObject " + name + " but found none.");
        }
        return obj;
    }

    public static void ChangeActiveState(GameObject obj, bool state)
    {
        if (obj != null)
        {
            obj.SetActive(state);
        }
    }

    public static GameObject ForceGameObject(string name)
    {
        GameObject obj = GameObject.Find(name);
        if (obj == null)
        {
            // GameObject.Find only sees active objects, so if an object with this name exists but
            // is inactive, a second object with the same name is made.
            obj = new GameObject(name);
        }
        return obj;
    }

    public static T ForceComponent<T>(GameObject obj) where T : Component
    {
        T component = obj.GetComponent<T>();
        if (component == null)
        {
            component = obj.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// True when each Euler angle is within tolerance degrees of the target's; aroundTheCircle compares
    /// across 0/360, so 355 and 5 are 10 degrees apart.
    /// </summary>
    public static bool RoughlyEqualRotations(Vector3 rotation, Vector3 target, float tolerance, bool aroundTheCircle)
    {
        return RoughlyEqualAngles(rotation.x, target.x, tolerance, aroundTheCircle)
            && RoughlyEqualAngles(rotation.y, target.y, tolerance, aroundTheCircle)
            && RoughlyEqualAngles(rotation.z, target.z, tolerance, aroundTheCircle);
    }

    private static bool RoughlyEqualAngles(float angle, float target, float tolerance, bool aroundTheCircle)
    {
        // With aroundTheCircle, Mathf.DeltaAngle gives the shortest signed difference, so 355 and
        // 5 come out 10 apart. Without it the raw difference is -350, which fails any tolerance
        // below 350.
        float difference = aroundTheCircle ? Mathf.DeltaAngle(angle, target) : target - angle;
        return Mathf.Abs(difference) <= tolerance;
    }
}
