using UnityEngine;

namespace Parking
{
    /// <summary>A level of the scene; its parking spots are wired in order.</summary>
    public class ParkingLevel : MonoBehaviour
    {
        public GameObject[] ParkingSpots;

        public GameObject GetParkingSpotGameObject(int index)
        {
            return ParkingSpots[index];
        }
    }
}
