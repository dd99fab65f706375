using UnityEngine;

namespace Parking
{
    /// <summary>The component on "Arrow", the arrow that points the player to the parking spot.</summary>
    public class DirectionalArrow : MonoBehaviour
    {
    }
}
