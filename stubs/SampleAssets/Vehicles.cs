// Stand-in for Unity's vehicle sample scripts: the car's driving, input and audio behaviours, which the
// game only switches on and off. No driving is simulated.
using UnityEngine;

public class CarController : MonoBehaviour
{
}

public class CarUserControl : MonoBehaviour
{
}

public class CarAudio : MonoBehaviour
{
}
