// Stand-in for Edy's Vehicle Physics tire-marks renderer, which the ground materials name: it
// draws the skid marks on the device; nothing is drawn here.
using UnityEngine;

public class TireMarksRenderer : MonoBehaviour
{
}
