// A plain stand-in for the Realistic Car Controller asset: it holds what TaskComplete sets.
using UnityEngine;

public class RCC_EnterExitCar : MonoBehaviour
{
    public bool tskcom;

    public bool car_auto_park;
}

public class RCC_AICarController : MonoBehaviour
{
}
