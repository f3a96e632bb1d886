// A plain stand-in for the Simple Waypoint System asset: the spline mover that TaskComplete enables.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
    }
}
