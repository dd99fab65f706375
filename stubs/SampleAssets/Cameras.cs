// Stand-in for Unity's camera sample scripts: the rig that follows a target and the wall-clip guard's
// distance.
using UnityEngine;

/// <summary>Each frame the rig moves to its target's position.</summary>
public class AutoCam : MonoBehaviour
{
    public Transform Target;

    public void SetTarget(Transform newTransform)
    {
        Target = newTransform;
    }

    private void Update()
    {
        if (Target != null)
        {
            transform.position = Target.position;
        }
    }
}

public class ProtectCameraFromWallClip : MonoBehaviour
{
    public float originalDist;
}
