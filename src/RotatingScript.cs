/*
 * Spins its object every frame at the serialized rotation, in degrees per second.
 */
using UnityEngine;

public class RotatingScript : MonoBehaviour
{
    [SerializeField]
    private Vector3 rotation = new Vector3(0, 0, 360.0f);

    private void Update()
    {
        transform.Rotate(rotation * Time.deltaTime);
    }
}
