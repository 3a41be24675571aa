/*
 * Declares the input layer's drag modes, gesture states and raycast modes, the result structs for
 * rotation, pinch, swipe, twist and raycast hits, a sorting proxy interface and direction enums.
 */
using System;
using UnityEngine;

namespace ZenvoRix
{
    public enum DPDragModeType
    {
        MoveTransform = 0,
        MovePhysics = 1,
        RotateTransform = 2,
        RotatePhysics = 3,
        Idle = 4
    }

    public struct DPFingerRotateResult
    {
        public RotateDirection rotateDirection;
        public float rotateValocity;
        public float deltaAngle;
        public float accumulatedAngle;
    }

    public enum DPGestureState
    {
        Idle = 0,
        Began = 1,
        FailedOrEnded = 2,
        RecognizedAndStillRecognizing = 3,
        Recognized = 4,
        Ready = 5
    }

    public struct DPPinchResult
    {
        public float deltaScale;
        public float accumulatedScale;
    }

    /// <summary>
    /// camera is a reference type, so copying this struct shares the same Camera object.
    /// </summary>
    public struct DPRaycastHit
    {
        public DPTouch touch;
        public Vector3 worldPosition;
        public Camera camera;
        public DPRaycastReceiver raycastReceiver;
    }

    /// <summary>
    /// Values are 20, 21 and 30, none of them 0, so an unset field matches no mode.
    /// </summary>
    public enum DPRaycastMode
    {
        Raycast2D = 20,
        Raycast2DSorted = 21,
        Raycast3D = 30
    }

    public struct DPSwipeResult
    {
        public SwipeDirection swipeDirection;
        public float velocity;
        public Vector2 startPoint;
        public Vector2 endPoint;
    }

    public struct DPTwistResult
    {
        public float deltaAngle;
        public float accumulatedAngle;
    }

    public interface IDPRaycastReceiverSortingProxy
    {
        int GetSortingLayerValue();
        int GetOrderInLayer();
    }

    public enum RotateDirection
    {
        Left = 0,
        Right = 1
    }

    /// <summary>
    /// Each single direction is one bit, and the other members are unions, e.g. RightSide 194 is
    /// Right 2 | UpRight 64 | DownRight 128. (dir &amp; RightSide) != 0 tests for any rightward
    /// swipe, since UpRight 64 &amp; 194 gives 64.
    /// </summary>
    [Flags]
    public enum SwipeDirection
    {
        Left = 1,
        Right = 2,
        Up = 4,
        Down = 8,
        UpLeft = 16,
        DownLeft = 32,
        UpRight = 64,
        DownRight = 128,
        Horizontal = 3,
        Vertical = 12,
        Cardinal = 15,
        DiagonalUp = 80,
        DiagonalDown = 160,
        DiagonalLeft = 48,
        DiagonalRight = 192,
        Diagonal = 240,
        RightSide = 194,
        LeftSide = 49,
        TopSide = 84,
        BottomSide = 168,
        All = 255
    }
}
