/*
 * Stand-in for the 2D Toolkit (tk2d) camera components; they only mark their objects here.
 */
using UnityEngine;

public class tk2dCamera : MonoBehaviour { }
public class tk2dCameraAnchor : MonoBehaviour { }
